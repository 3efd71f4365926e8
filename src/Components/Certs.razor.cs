/*
 * Shows the certificates section. Its content comes from the configuration section for the current
 * language, starting with English and reloaded when the shared language state reports a change.
 * The header title, subtitle and info text start as fixed English strings.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using Portfolio.Models;
using Portfolio.Shared;
using Portfolio.State;
using System;

namespace Portfolio.Components
{
    public partial class Certs: IDisposable
    {
        [Inject]
        private IConfiguration configuration { get; set; } = null!;

        [Inject]
        private ILanguageState languageState { get; set; } = null!;

        private CertContent? certContent;

        /// <summary>
        /// These header strings keep their initial values, because LanguageStateHasChanged replaces
        /// only certContent.
        /// </summary>
        private string HeaderTitle { get; set; } = "Certs";

        private string HeaderSubTitle { get; set; } = "Where Do I Start?";

        private string HeaderInfo { get; set; } = "Gain clarity on your future, train your creativity, and learn a recession proof skill.";

        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

        protected override void OnInitialized()
        {
            certContent = configuration.GetSection("Certs:English").Get<CertContent>();
            languageState.OnChange += LanguageStateHasChanged;
        }

        public void Dispose()
        {
            languageState.OnChange -= LanguageStateHasChanged;
        }

        private void LanguageStateHasChanged()
        {
            // The change event comes from a shared service rather than this component's own UI
            // events, so Blazor does not re-render on its own; StateHasChanged asks for it
            // explicitly.
            certContent = configuration.GetSection($"Certs:{languageState.SelectedLanguage}").Get<CertContent>();
            StateHasChanged();
        }
    }
}
