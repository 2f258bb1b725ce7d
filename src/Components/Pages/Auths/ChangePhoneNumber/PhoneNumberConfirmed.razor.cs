/*
 * Page reached with a phone number and token in the route. On initialization it sends both to the
 * user API and sets a message that names the new number on success, or reports a server error or
 * expired token.
 */
using AuthModule.Services;
using Auth.Contracts.DTOs.Auth;
using Microsoft.AspNetCore.Components;
using System.Threading.Tasks;

namespace AuthModule.Components.Pages.Auths.ChangePhoneNumber
{

    [Route("/confirm-phonenumber/{phoneNumber}/{token}")]
    public partial class PhoneNumberConfirmed
    {

		[Parameter] public string Token { get; set; }
        [Parameter] public string PhoneNumber { get; set; }

		[Inject] private UserAPIConsumer userAPIConsumer { get; set; } = null;

		private string message = "";



        protected override async Task OnInitializedAsync()
        {
            var updatePhoneNumber = new UpdatePhoneNumber
                {
                    Token = Token,
                    PhoneNumber = PhoneNumber
                };

            // Called from OnInitializedAsync, so it runs once per component instance; new route
            // values on the same instance are not resent.
            bool isSuccess = await userAPIConsumer.UpdatePhoneNumber(updatePhoneNumber);
            if(isSuccess)
				message = "Phone Number Changed to " + PhoneNumber + " Successfully.";
            else
                message = "Server Error or Token Expired.";
		}
    }
}
