/*
 * Splits cell setup into a one-time InitializeCell stage and a SetupCell stage that runs again on
 * each later binding context change. PrepareCell has to be called first, because binding context
 * changes are ignored until it sets IsInitialized.
 */
using WyoRoad.Controls;
using Xamarin.Forms;

namespace WyoRoad.Controls
{
    /// <summary>
    /// Basic FastCell, that raises Initialize and Setup methods, so you have two lifecycle stages.
    /// </summary>
    public abstract class FastCell : ViewCell
    {
        public bool IsInitialized
        {
            get;
            private set;
        }

        public void PrepareCell()
        {
            InitializeCell();
            // SetupCell runs here only when a context is already present; a null context waits for
            // the first OnBindingContextChanged, which then passes isRecycled true.
            if (BindingContext != null)
            {
                SetupCell(isRecycled: false);
            }
            IsInitialized = true;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (IsInitialized)
            {
                SetupCell(isRecycled: true);
            }
        }
        protected abstract void InitializeCell();

        protected abstract void SetupCell(bool isRecycled);
    }
}
