/*
 * Registration page at /signUp in the empty layout. Users who are already signed in are sent to
 * the home page. A submitted RegisterModel goes to the user API, which either leads to SignIn or
 * sets the returned message.
 */
using AuthModule.Services;
using Auth.Contracts.DTOs.Auth;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Threading.Tasks;
using LayoutLib.Components;

namespace AuthModule.Components.Pages.Auths;

[Layout(typeof(EmptyLayout))]
[Route("/signUp")]
public partial class SignUp
{
    /// <summary>
    /// Provided by an ancestor's cascading authentication state and awaited once, during
    /// initialization.
    /// </summary>
    [CascadingParameter] public Task<AuthenticationState> authStateTask { get; set; }
    private RegisterModel registerModel = new RegisterModel();
    private string errorMessage = "";

    [Inject] private NavigationManager nav { get; set; } = null!;
    [Inject] private UserAPIConsumer userAPIConsumer { get; set; } = null!;


    protected override async Task OnInitializedAsync()
    {
        var user = (await authStateTask).User;

        if (user.Identity.IsAuthenticated)
            nav.NavigateTo("/", replace: false, forceLoad: false);
    }

    private async Task OnValidSignUp()
    {
        var result = await userAPIConsumer.Register(registerModel);

        // "SignIn" is a relative path, so NavigationManager resolves it against the app's base
        // URI; only a failed result's Message reaches errorMessage.
        if (result.Success)
            nav.NavigateTo("SignIn", replace: false, forceLoad: false);
        else
            errorMessage = result.Message;
    }

}
