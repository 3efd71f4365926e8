/*
 * Loads stack content from configuration, English first, then reloads it from the section named by
 * the selected language whenever the shared language state reports a change.
 */
using BlazorStrap.Extensions.BlazorInterop;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Portfolio.Models;
using Portfolio.State;

namespace Portfolio.Components;

public partial class Stack : IDisposable
{
    #region Properties
    private StackContent stackContent;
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
        stackContent = configuration.GetSection("Stack:English").Get<StackContent>();
        languageState.OnChange += LanguageStateHasChanged;
    }

    public void Dispose()
    {
        // Without this, the language state would keep calling back into a disposed component.
        languageState.OnChange -= LanguageStateHasChanged;
    }

    private void LanguageStateHasChanged()
    {
        // A selected language of Spanish would read the section Stack:Spanish.
        stackContent = configuration.GetSection($"Stack:{languageState.SelectedLanguage}").Get<StackContent>();
        StateHasChanged();
    }
    #endregion Methods
}
