/*
 * Parameters a parent passes to the logo component, plus a fixed set of image CSS classes.
 */
using Microsoft.AspNetCore.Components;

namespace Portfolio.Components
{
    public partial class Logo: ComponentBase
    {
        private string _imageClasses = "rounded-lg ma-4 custom-mud-image";

        [Parameter]
        public int Width { get; set;} = 200;

        /// <summary>
        /// Has no default, so it is 0 unless supplied.
        /// </summary>
        [Parameter]
        public int Height { get; set; }

        [Parameter]
        public bool IsDarkMode { get; set; }

        [Parameter]
        public string Style { get; set; } =  "";
    }
}
