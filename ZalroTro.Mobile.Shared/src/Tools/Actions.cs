/*
 * Drops calls that arrive while a previous action runs or within half a second after it ends. Once
 * that half second has passed, the flag is cleared. Exceptions from the action are written to the
 * console and never rethrown.
 */
using System;
using System.Threading.Tasks;

namespace ZalroTro.Mobile.Shared.Tools
{
    internal class Actions
    {
        private volatile bool boolLock;

        public async Task LockAndRunAction(Action action)
        { 
            if (boolLock)
                return;
            
            boolLock = true;

            try
            {         
                action();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                await Task.Delay(TimeSpan.FromSeconds(0.5)).ConfigureAwait(false);
                boolLock = false;
            }
        }

    }
}
