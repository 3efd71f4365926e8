/*
 * Supplies the contact section with content from configuration in the selected language. It starts
 * with English and swaps sections when the language state raises its change event. It also offers
 * a helper that asks page JavaScript to scroll to an element by id.
 */
using System;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using Portfolio.Models;
using Portfolio.State;

namespace Portfolio.Components
{
    public partial class ContactMe: IDisposable
    {
        private ContactMeContent content = null!;

        [Inject]
        private IConfiguration configuration { get; set; } = null!;

        [Inject]
        private ILanguageState languageState { get; set; } = null!;

        [Inject]
        private IJSRuntime JS { get; set; } = null!;

        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

        /// <summary>
        /// Casting to IJSInProcessRuntime allows a synchronous call, but the cast succeeds only
        /// where JavaScript runs in the same process, as in Blazor WebAssembly; elsewhere it throws
        /// InvalidCastException.
        /// </summary>
        private void scrollTo(string elementId)
        {
            ((IJSInProcessRuntime)JS).InvokeVoid("scrollToElement", elementId);
        }

        protected override void OnInitialized()
        {
            content = configuration.GetSection("ContactMe:English").Get<ContactMeContent>();
            languageState.OnChange += LanguageStateHasChanged;
        }

        public void Dispose()
        {
            // Removes the handler added in OnInitialized, so a later language change does not call
            // StateHasChanged on a discarded component.
            languageState.OnChange -= LanguageStateHasChanged;
        }

        private void LanguageStateHasChanged()
        {
            content = configuration.GetSection($"ContactMe:{languageState.SelectedLanguage}").Get<ContactMeContent>();
            StateHasChanged();
        }
    }
}
