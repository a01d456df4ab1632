/*
 * Holds one drawer entry: its title, icon resource id and cell type, which EmMainActivity creates
 * and matches by title.
 */
using ZalroTro.Mobile.Android.Fragments;

namespace ZalroTro.Mobile.Android
{
    public class LeftMenuItem
    {
        private CellType cellType;
        private int icon;

        private string title;

        public LeftMenuItem()
        {
        }

        /// <summary>
        /// type is cast to CellType without a range check. getCellType casts it back, so the
        /// integer round-trips unchanged.
        /// </summary>
        public LeftMenuItem(string title, int icon, int type)
        {
            this.title = title;
            this.icon = icon;
            cellType = (CellType) type;
        }

        public int getCellType()
        {
            return (int) cellType;
        }

        public int getIcon()
        {
            return icon;
        }

        public string getTitle()
        {
            return title;
        }

        public void setCellType(int type)
        {
            cellType = (CellType) type;
        }

        public void setIcon(int icon)
        {
            this.icon = icon;
        }

        public void setTitle(string title)
        {
            this.title = title;
        }
    }
}
