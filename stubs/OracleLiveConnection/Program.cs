// Stand-in for the app's real SOAP web service (web reference OracleLiveConnection, class Service1),
// on SoapCore. Users come from users.json beside it; passwords, issued OTPs and verified numbers live
// in memory while it runs. The OTP that it "sends" is printed on its output, in place of an SMS.
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.Text.Json;
using System.Xml.Serialization;
using SoapCore;

var builder = WebApplication.CreateBuilder(args);
var users = JsonSerializer.Deserialize<List<User>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "users.json")));
builder.Services.AddSoapCore();
builder.Services.AddSingleton<IService1>(new Service1(users));
var app = builder.Build();
((IApplicationBuilder)app).UseSoapEndpoint<IService1>("/Service1.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.Run(app.Configuration["urls"] ?? "http://127.0.0.1:5080");

[ServiceContract(Namespace = "http://tempuri.org/")]
public interface IService1
{
    [OperationContract] LoginDetails[] login(string username, string password);
    [OperationContract] Reply check(string mobno, string userid);
    [OperationContract] Reply validation(string mobno, string userid, string otp);
    [OperationContract] Reply PasswordReset(string userid, string currentpassword, string newpassword);
}

[XmlType(Namespace = "http://tempuri.org/")]
public class LoginDetails
{
    public string userid, status, userprofile, regstat;
}

[XmlType(Namespace = "http://tempuri.org/")]
public class Reply
{
    public string status;
}

public record User(string userid, string username, string password, string userprofile);

class Service1(List<User> users) : IService1
{
    readonly Dictionary<string, string> passwords = users.ToDictionary(u => u.userid, u => u.password);
    readonly Dictionary<string, string> issued = new();   // "userid mobno" -> the OTP sent
    readonly HashSet<string> verified = new();            // "userid mobno"

    static Reply Status(string status) => new Reply { status = status };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public LoginDetails[] login(string username, string password)
    {
        var user = users.FirstOrDefault(u => u.username == username && passwords[u.userid] == password);
        if (user == null)
            return [new LoginDetails { status = "Invalid UserName or Password" }];
        var regstat = verified.Any(v => v.StartsWith(user.userid + " ")) ? "Y" : "N";
        return [new LoginDetails { userid = user.userid, status = "Success", userprofile = user.userprofile, regstat = regstat }];
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public Reply check(string mobno, string userid)
    {
        if (userid == null || !passwords.ContainsKey(userid))
            return Status("Invalid User");
        if (mobno == null || mobno.Length != 10 || !mobno.All(char.IsAsciiDigit))
            return Status("Please enter a valid 10 digit Mobile Number");
        var key = userid + " " + mobno;
        if (verified.Contains(key))
            return Status("OTP_NOT_APPLICABLE");
        issued[key] = Random.Shared.Next(1000000).ToString("D6");
        Console.WriteLine($"OTP {issued[key]} sent to {mobno}");
        return Status("OTP_APPLICABLE");
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public Reply validation(string mobno, string userid, string otp)
    {
        var key = userid + " " + mobno;
        if (!issued.TryGetValue(key, out var sent) || sent != otp)
            return Status("Invalid OTP");
        issued.Remove(key);
        verified.Add(key);
        return Status("Verfied Successfully");
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public Reply PasswordReset(string userid, string currentpassword, string newpassword)
    {
        if (userid == null || !passwords.TryGetValue(userid, out var current) || current != currentpassword)
            return Status("Current Password is incorrect");
        passwords[userid] = newpassword;
        return Status("Password Changed Successfully");
    }
}
