/*
 * A menu entry with an id, a title and an image source string.
 */
namespace iRecycle.Models
{
    public class MenuItem
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string ImageSource { get; set; }
    }
}
