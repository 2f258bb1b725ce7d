/*
 * Page at /phone that asks the user API to send a token for the entered phone number. Success
 * navigates to /profile; failure keeps the user on the page and sets the error text.
 */
using AuthModule.Services;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;


namespace AuthModule.Components.Pages.Auths.ChangePhoneNumber
{
    [Route("/phone")]
    public partial class UpdatePhone
    {
        private string phoneNumber = "";
        private string error = "";

        [Inject] private NavigationManager nav { get; set; } = null;
        [Inject] private UserAPIConsumer userAPIConsumer { get; set; } = null;

        protected override async Task OnInitializedAsync()
        {
        }


        private async Task Submit()
        {
            var isSuccess = await userAPIConsumer.SendPhoneNumberToken(phoneNumber);

            // replace: false keeps the current page in history, and forceLoad: false avoids a full
            // page reload.
            if(isSuccess)
                nav.NavigateTo("/profile", replace: false, forceLoad: false);
            else
                error = "Error updating Phone Number.";
		}
    }
}
