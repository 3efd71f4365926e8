/*
 * Loads experience content from the English configuration section at start. The component
 * subscribes to the shared language state so it can reload the matching section and re-render
 * whenever the selected language changes.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using Portfolio.Models;
using Portfolio.State;

namespace Portfolio.Components
{
    public partial class Experience: IDisposable
    {
        [Inject]
        private IConfiguration configuration { get; set; } = null!;

        [Inject]
        private ILanguageState languageState { get; set; } = null!;

        private ExperienceContent content = null!;

        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

        protected override void OnInitialized()
        {
            content = configuration.GetSection("Experience:English").Get<ExperienceContent>();
            languageState.OnChange += LanguageStateHasChanged;
        }

        public void Dispose()
        {
            languageState.OnChange -= LanguageStateHasChanged;
        }

        private void LanguageStateHasChanged()
        {
            // If SelectedLanguage is "English", this reads "Experience:English", the same section
            // OnInitialized loaded.
            content = configuration.GetSection($"Experience:{languageState.SelectedLanguage}").Get<ExperienceContent>();
            StateHasChanged();
        }
    }
}
