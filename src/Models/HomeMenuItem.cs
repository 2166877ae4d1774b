/*
 * A menu entry with an icon; its constructor sets the menu type to About by default.
 */
namespace WyoRoad.Models
{
    public class HomeMenuItem : BaseModel
    {
        public HomeMenuItem()
        {
            MenuType = MenuType.About;
        }

        public string Icon { get; set; }

        public MenuType MenuType { get; set; }
    }
}
