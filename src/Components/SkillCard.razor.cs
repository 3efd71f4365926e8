/*
 * Parent-supplied text for a skill card; each property has no default and stays null unless
 * passed.
 */
using Microsoft.AspNetCore.Components;

namespace Portfolio.Components
{
    public partial class SkillCard:ComponentBase
    {
        [Parameter]
        public string Icon { get; set; }
        [Parameter]
        public string Title { get; set; }
        [Parameter]
        public string Description { get; set; }

    }
}
