/*
 * Builds the body part of a mail link from the company name typed into the form. The parent
 * supplies the placeholder and the button label.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;

namespace Portfolio.Shared
{
    public partial class ContactMeForm: ComponentBase
    {
        private const string BodyMessage = "Hey%20Alex%20we%20are%20{0},%20we%20want%20to%20work%20with%20you...";
        private const string BodyMessageNoCompany = "Hey%20Alex%20we%20want%20to%20work%20with%20you...";

        [Inject]
        private IJSRuntime JSRuntime { get; set; } = null!;

        [Parameter]
        public string PlaceholderText { get; set; } = null!;

        [Parameter]
        public string ButtonText { get; set; } = null!;

        private string CompanyInputValue { get; set; } = null!;

        /// <summary>
        /// The templates are already percent-encoded, so only the typed name is escaped: "A&amp;B"
        /// becomes "A%26B" inside {0}. A null or empty name falls back to the message without a
        /// company.
        /// </summary>
        private string GetBodyMailMessage => !string.IsNullOrEmpty(CompanyInputValue)
            ? "?body=" + string.Format(BodyMessage, Uri.EscapeDataString(CompanyInputValue))
            : "?body=" + BodyMessageNoCompany;
    }
}
