/*
 * Shows the About Me text read from configuration. It loads the English section at start. It then
 * listens to the shared language state and reloads the section for whichever language is selected,
 * re-rendering each time.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using Portfolio.Models;
using Portfolio.State;

namespace Portfolio.Components
{
    public partial class AboutMe: IDisposable
    {
        private AboutMeContent? aboutMeContent;

        [Inject]
        private IConfiguration configuration { get; set; } = null!;

        [Inject]
        private ILanguageState languageState { get; set; } = null!;

        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

        protected override void OnInitialized()
        {
            aboutMeContent = configuration.GetSection("AboutMe:English").Get<AboutMeContent>();
            // Pairs with the unsubscribe in Dispose, so the language state holds no reference to
            // this component once it is removed.
            languageState.OnChange += LanguageStateHasChanged;
        }

        public void Dispose()
        {
            languageState.OnChange -= LanguageStateHasChanged;
        }

        private void LanguageStateHasChanged()
        {
            // The section key is built from the language name, so SelectedLanguage "English" reads
            // "AboutMe:English", the same section OnInitialized used.
            aboutMeContent = configuration.GetSection($"AboutMe:{languageState.SelectedLanguage}").Get<AboutMeContent>();
            StateHasChanged();
        }
    }
}
