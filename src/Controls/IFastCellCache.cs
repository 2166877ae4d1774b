/*
 * Declares one call that flushes every cache held for fast cells.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace WyoRoad.Controls
{
    public interface IFastCellCache
    {
        void FlushAllCaches();
    }
}
