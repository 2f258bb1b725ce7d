// Stand-in for the Auth API, the outside sign-in server that AuthLib's UserAPIConsumer and
// RoleAPIConsumer call. It keeps its users in memory and mails or texts its links by writing the
// recipient and the link to its console.
using System.Collections.Concurrent;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using Auth.Contracts.AppEnum;
using Auth.Contracts.DTOs.Auth;
using Auth.Contracts.DTOs.Roles;
using Auth.Contracts.DTOs.Users;
using Microsoft.AspNetCore.Identity;
using Microsoft.IdentityModel.Tokens;

var builder = WebApplication.CreateBuilder(args);
var key = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
builder.Services.AddSingleton<AuthStore>();
builder.Services.AddAuthorization();
builder.Services.AddAuthentication().AddJwtBearer(options =>
{
    options.MapInboundClaims = false;
    options.TokenValidationParameters = new() { IssuerSigningKey = key, ValidateIssuer = false, ValidateAudience = false };
});
var app = builder.Build();
var appUrl = app.Configuration["AppUrl"];
var hasher = new PasswordHasher<StubUser>();

void Send(string kind, string to, string link) => Console.WriteLine($"{kind} to {to}: {appUrl}{link}");
StubUser Me(ClaimsPrincipal principal, AuthStore store) => store.Users[principal.FindFirstValue("id")!];
UserVM View(StubUser u) => new() { Id = u.Id, Name = u.Name, Email = u.Email, PhoneNumber = u.PhoneNumber, Roles = u.Roles };

app.MapPost("api/auth/register", (RegisterModel model, AuthStore store) =>
{
    if (store.FindByEmail(model.Email) is not null)
        return Results.BadRequest(new RegisterResult { Message = "Email is already registered." });
    var user = new StubUser { Name = model.FullName, Email = model.Email, Roles = { nameof(Roles.User) } };
    user.PasswordHash = hasher.HashPassword(user, model.Password);
    store.Users[user.Id] = user;
    Send("Mail", user.Email, $"/confirm-account/{store.NewToken(user.Id, "confirm")}");
    return Results.Ok(new RegisterResult { Success = true, Message = "Account created." });
});

app.MapPost("api/auth/login", (TokenRequestModel model, AuthStore store) =>
{
    var user = store.FindByEmail(model.Email);
    if (user is null || hasher.VerifyHashedPassword(user, user.PasswordHash, model.Password) == PasswordVerificationResult.Failed)
        return Results.Unauthorized();
    var token = new JwtSecurityToken(
        claims: [new("id", user.Id), new("name", user.Name), new("email", user.Email)],
        expires: DateTime.UtcNow.AddDays(1),
        signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256));
    return Results.Text(new JwtSecurityTokenHandler().WriteToken(token));
});

app.MapPost("api/auth/confirm-email", (Body body, ClaimsPrincipal principal, AuthStore store) =>
{
    var user = Me(principal, store);
    if (!store.UseToken(body.Token, user.Id, "confirm"))
        return Results.BadRequest();
    user.EmailConfirmed = true;
    return Results.Ok();
}).RequireAuthorization();

app.MapPost("api/auth/resend-confirmation", (ClaimsPrincipal principal, AuthStore store) =>
{
    var user = Me(principal, store);
    Send("Mail", user.Email, $"/confirm-account/{store.NewToken(user.Id, "confirm")}");
    return Results.Ok();
}).RequireAuthorization();

app.MapPost("api/auth/request-reset-password", (Body body, AuthStore store) =>
{
    if (store.FindByEmail(body.Email) is not { } user)
        return Results.NotFound();
    Send("Mail", user.Email, $"/account/reset-password/{store.NewToken(user.Id, "reset")}");
    return Results.Ok();
});

app.MapPost("api/auth/reset-password", (PasswordResetModel model, AuthStore store) =>
{
    if (store.FindByEmail(model.Email) is not { } user || !store.UseToken(model.Token, user.Id, "reset"))
        return Results.BadRequest();
    user.PasswordHash = hasher.HashPassword(user, model.Password);
    return Results.Ok();
});

app.MapPost("api/auth/phone-token", (Body body, ClaimsPrincipal principal, AuthStore store) =>
{
    if (string.IsNullOrWhiteSpace(body.PhoneNumber))
        return Results.BadRequest();
    var token = store.NewToken(Me(principal, store).Id, "phone:" + body.PhoneNumber);
    Send("Text", body.PhoneNumber, $"/confirm-phonenumber/{Uri.EscapeDataString(body.PhoneNumber)}/{token}");
    return Results.Ok();
}).RequireAuthorization();

app.MapPost("api/auth/update-phone", (UpdatePhoneNumber model, ClaimsPrincipal principal, AuthStore store) =>
{
    var user = Me(principal, store);
    if (!store.UseToken(model.Token, user.Id, "phone:" + model.PhoneNumber))
        return Results.BadRequest();
    user.PhoneNumber = model.PhoneNumber;
    return Results.Ok();
}).RequireAuthorization();

app.MapPost("api/auth/change-email", (Body body, ClaimsPrincipal principal, AuthStore store) =>
{
    if (string.IsNullOrWhiteSpace(body.Email) || store.FindByEmail(body.Email) is not null)
        return Results.BadRequest();
    Me(principal, store).Email = body.Email;
    return Results.Ok();
}).RequireAuthorization();

app.MapGet("api/users", (AuthStore store) => store.Users.Values.OrderBy(u => u.Name).Select(View));

app.MapGet("api/users/{id}", (string id, AuthStore store) =>
    store.Users.TryGetValue(id, out var user) ? Results.Ok(View(user)) : Results.NotFound());

app.MapPost("api/roles/add", (UserRoleModel model, AuthStore store) =>
{
    if (!store.Users.TryGetValue(model.UserId, out var user) || !Enum.GetNames<Roles>().Contains(model.Role) || user.Roles.Contains(model.Role))
        return Results.BadRequest();
    user.Roles.Add(model.Role);
    return Results.Ok();
});

app.MapPost("api/roles/remove", (UserRoleModel model, AuthStore store) =>
    store.Users.TryGetValue(model.UserId, out var user) && user.Roles.Remove(model.Role) ? Results.Ok() : Results.BadRequest());

app.Run();

record Body(string? Token, string? Email, string? PhoneNumber);

public class StubUser
{
    public string Id { get; } = Guid.NewGuid().ToString();
    public string Name { get; set; } = "";
    public string Email { get; set; } = "";
    public string PasswordHash { get; set; } = "";
    public string PhoneNumber { get; set; } = "";
    public bool EmailConfirmed { get; set; }
    public List<string> Roles { get; } = new();
}

/// <summary>The users, and the one-use tokens that were mailed or texted, each held for one user and purpose.</summary>
public class AuthStore
{
    public ConcurrentDictionary<string, StubUser> Users { get; } = new();
    public ConcurrentDictionary<string, (string UserId, string Purpose)> Tokens { get; } = new();

    public StubUser? FindByEmail(string? email) =>
        Users.Values.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));

    public string NewToken(string userId, string purpose)
    {
        var token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
        Tokens[token] = (userId, purpose);
        return token;
    }

    public bool UseToken(string? token, string userId, string purpose) =>
        token is not null && Tokens.TryRemove(new(token, (userId, purpose)));
}
