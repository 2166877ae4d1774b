/*
 * Holds a settable title that other model types can inherit.
 */
namespace WyoRoad.Models
{
    public class BaseModel
    {
        public string Title { get; set; }
    }
}
