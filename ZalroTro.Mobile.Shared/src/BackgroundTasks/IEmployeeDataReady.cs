/*
 * Callback contract for being told that employee data was updated or is ready.
 */
namespace ZalroTro.Mobile.Shared.BackgroundTasks
{
    public interface IEmployeeDataReady
    {
        void OnDataUpdate();
        void OnDataReady();
    }
}
