// Stand-in for the vendor's WordPress site, which can't be had here: sign-in, the burn total,
// the media list and its files, and the payment page, on the routes that the app calls.
// Start: dotnet run --project stubs/VendorSite --urls http://127.0.0.1:5080
using System.Security.Cryptography;
using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();
var uploads = Path.Combine(app.Environment.ContentRootPath, "uploads");
int total = app.Configuration.GetValue<int>("StartTotal");

app.MapPost("/wp-json/jwt-auth/v1/token", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string password = app.Configuration[$"Users:{form["username"]}"];
    return password != null && password == form["password"]
        ? Results.Ok(new { token = Convert.ToHexString(RandomNumberGenerator.GetBytes(32)) })
        : Results.Json(new { message = "Unknown username or wrong password." }, statusCode: 403);
});

app.MapGet("/wp-json/kpb/v1/burns", () => new { success = true, new_total = total });
app.MapPost("/wp-json/kpb/v1/burns", () => new { success = true, new_total = Interlocked.Increment(ref total) });

// The media list: each file of the uploads folder with the date that the settings give it, newest first.
app.MapGet("/wp-json/wp/v2/media", (HttpRequest request) => Directory.GetFiles(uploads)
    .Select(Path.GetFileName)
    .Select(name => new
    {
        date = app.Configuration[$"MediaDates:{name}"],
        source_url = $"{request.Scheme}://{request.Host}/wp-content/uploads/{name}"
    })
    .OrderByDescending(media => media.date));

app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(uploads),
    RequestPath = "/wp-content/uploads",
    ServeUnknownFileTypes = true
});

// Billing is not rebuilt: the payment page always answers unpaid.
app.MapGet("/payment", () => Results.Text("Payment required.", statusCode: 402));

app.Run();
