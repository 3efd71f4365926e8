using Microsoft.AspNetCore.Components;

namespace Portfolio.Components
{
    public partial class SocialMedia:ComponentBase
    {
    }
}
