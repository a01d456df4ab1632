/*
 * Drag-reorder adapter contract: swap positions, place a cell, and track the moving cell's
 * position.
 */
namespace ZalroTro.Mobile.Android.DataAdapters
{
    public interface DirectDepositIDraggableListAdapter
    {
        void CellPlaced();

        void SwapItems(int from, int to);

        int mMobileCellPosition { get; set; }
    }
}
