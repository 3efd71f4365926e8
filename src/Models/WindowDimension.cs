/*
 * Plain data holder pairing an integer width and height.
 */
namespace Portfolio.Models
{
    public class WindowDimension
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }
}
