/*
 * Renders a fixed cyan bar, 5px high and 100px wide, as static markup with no parameters or state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Portfolio.Components
{
    public class Bar : ComponentBase
    {
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<div style=\"height:5px;width:100px;background-color:#00bcd4\"></div>");
        }
    }
}
