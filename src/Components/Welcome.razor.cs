/*
 * Loads welcome text from the English configuration section at initialization and swaps in the
 * selected language's section on each language-state change, re-rendering afterward.
 */
using BlazorStrap.Extensions.BlazorInterop;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Portfolio.Models;
using Portfolio.State;

namespace Portfolio.Components;

public partial class Welcome : IDisposable
{
    #region Properties
    private WelcomeContent content;
    [Inject]
    IConfiguration configuration { get; set; }
    [Inject]
    ILanguageState languageState { get; set; }
    [Inject]
    IJSRuntime? JSRuntime { get; set; }
    #endregion Properties

    #region Methods
    protected override void OnInitialized()
    {
        content = configuration.GetSection("Welcome:English").Get<WelcomeContent>();
        // The handler is removed in Dispose, so this subscription lasts only as long as the
        // component.
        languageState.OnChange += LanguageStateHasChanged;
    }

    public void Dispose()
    {
        languageState.OnChange -= LanguageStateHasChanged;
    }

    private void LanguageStateHasChanged()
    {
        content = configuration.GetSection($"Welcome:{languageState.SelectedLanguage}").Get<WelcomeContent>();
        // Needed because the change arrives through an event, not a render cycle.
        StateHasChanged();
    }
    #endregion Methods
}
