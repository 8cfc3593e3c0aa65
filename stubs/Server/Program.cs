// Stand-in for the clinic's REST API (the server the app calls at BaseRepository.BaseUrl, paths under
// /api/mobile plus /api/profile/{pesel}/subaccounts), and for the Google directions service
// (/maps/api/directions/json), and serves the current Android version (/app/legacy/currentversion.txt,
// read by CurrentVersionRepository at ISettingService.VersionUrl). It also stands in for the mail/SMS gateway (e-mails, links and SMS codes
// are printed on the console and kept in ServerHost.Outbox) and for the online-payment gateway
// (/payments/{visitId} always answers that the visit is unpaid).
// State lives in memory, seeded from data.json on every start.
// Run:   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
// Tests: var app = ServerHost.Start("http://127.0.0.1:PORT"); ... await app.StopAsync(); its state is app.Services' Db.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ClinicServer;

public static class ServerHost
{
    /// Every e-mail and SMS the gateway stand-ins "sent", one line each, in order.
    public static readonly ConcurrentQueue<string> Outbox = new();

    /// Builds the app on the given URL (e.g. "http://127.0.0.1:5080"), starts it and returns it.
    public static WebApplication Start(string url, string dataPath = null)
    {
        var app = Build(Array.Empty<string>(), dataPath);
        app.Urls.Clear();
        app.Urls.Add(url);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    public static WebApplication Build(string[] args, string dataPath = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.ClearProviders();
        var db = Db.Load(dataPath ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
        builder.Services.AddSingleton(db); // the state, for tests to look at
        var app = builder.Build();
        new Clinic(db).Map(app);
        return app;
    }

    public static void Main(string[] args)
    {
        var app = Build(args);
        if (!args.Contains("--urls") && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ASPNETCORE_URLS"))) app.Urls.Add("http://127.0.0.1:5080");
        app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("Clinic server stand-in listening on " + string.Join(", ", app.Urls)));
        app.Run();
    }

    internal static void Send(string kind, string to, string text)
    {
        var line = $"[{kind} to {to}] {text}";
        Outbox.Enqueue(line);
        Console.WriteLine(line);
    }
}

public class Ctx
{
    public HttpContext Http; public string Raw; public JsonNode Body; public Patient Me, P;
    public string R(string k) => Http.Request.RouteValues[k]?.ToString();
    public string Q(string k) => Http.Request.Query[k].FirstOrDefault();
    public int QI(string k, int def) => int.TryParse(Q(k), out var x) ? x : def;
    public string Base => $"{Http.Request.Scheme}://{Http.Request.Host}";
}

public class Clinic(Db db)
{
    const string M = "/api/mobile";
    const string Exc = "com.quaveto.core.exceptions.";
    readonly object gate = new();
    static readonly Random Rnd = new();
    public static readonly JsonSerializerOptions Opt = new() { PropertyNamingPolicy = null, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, Converters = { new LocalTime() } };

    /// Clinic times are local wall-clock times, written without an offset (as the clinic's server does).
    class LocalTime : System.Text.Json.Serialization.JsonConverter<DateTime>
    {
        public override DateTime Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) => DateTime.Parse(r.GetString(), CultureInfo.InvariantCulture);
        public override void Write(Utf8JsonWriter w, DateTime v, JsonSerializerOptions o) => w.WriteStringValue(v.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture));
    }

    static IResult Msg(int code, string text, string exception = null) => Results.Json(new { message = text, exception }, Opt, statusCode: code);
    static string Code() => Rnd.Next(100000, 1000000).ToString();
    static string Token() => Guid.NewGuid().ToString("N")[..16];

    /// Basic base64("pesel:password"); 401 with a MessageDTO otherwise. A parent opens its children's profiles.
    IResult Auth(Ctx x)
    {
        string h = x.Http.Request.Headers.Authorization.FirstOrDefault() ?? "";
        string decoded = null;
        if (h.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            try { decoded = Encoding.UTF8.GetString(Convert.FromBase64String(h[6..].Trim())); } catch { }
        int i = decoded?.IndexOf(':') ?? -1;
        var me = i > 0 ? db.Patients.Find(p => p.Pesel == decoded[..i] && p.Password != null && p.Password == decoded[(i + 1)..]) : null;
        if (me == null) return Msg(401, "Bad credentials");
        if (!me.Enabled) return Msg(401, "User is disabled");
        x.Me = x.P = me;
        var pesel = x.R("pesel");
        if (pesel != null)
        {
            var t = db.Patients.Find(p => p.Pesel == pesel);
            if (t == null) return Msg(404, "Nie znaleziono użytkownika");
            if (t != me && t.Parent != me.Pesel) return Msg(403, "Brak dostępu do profilu");
            x.P = t;
        }
        return null;
    }

    async Task Run(HttpContext c, bool auth, Func<Ctx, object> h)
    {
        // The server's own culture, whatever its host's (the tests host it beside the Polish phone).
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string raw = "";
        if (c.Request.Method is "POST" or "PUT") { using var sr = new StreamReader(c.Request.Body, Encoding.UTF8); raw = await sr.ReadToEndAsync(); }
        JsonNode body = null;
        try { if (raw.Trim().Length > 0) body = JsonNode.Parse(raw, new JsonNodeOptions { PropertyNameCaseInsensitive = true }); } catch { }
        IResult res;
        lock (gate)
        {
            var x = new Ctx { Http = c, Raw = raw, Body = body };
            if (auth && Auth(x) is { } err) res = err;
            else
                try { var r = h(x); res = r as IResult ?? Results.Json(r, Opt); }
                catch (Exception e) { Console.WriteLine(e); res = Msg(500, e.Message, e.GetType().Name); }
        }
        await res.ExecuteAsync(c);
    }

    void Get(WebApplication app, string p, Func<Ctx, object> h, bool auth = true) => app.MapGet(p, (HttpContext c) => Run(c, auth, h));
    void Post(WebApplication app, string p, Func<Ctx, object> h, bool auth = true) => app.MapPost(p, (HttpContext c) => Run(c, auth, h));
    void Any(WebApplication app, string p, Func<Ctx, object> h) => app.MapMethods(p, ["GET", "POST"], (HttpContext c) => Run(c, true, h));

    static IResult PdfResult(string name, byte[] b) => Results.File(b, "application/pdf", name);
    static IResult Html(string title, string text) => Results.Content($"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{title}</title></head><body><h1>{title}</h1><p>{text}</p></body></html>", "text/html; charset=utf-8");

    IEnumerable<Visit> Pending(Patient p) => db.Visits.Where(v => v.Pesel == p.Pesel && (v.Status == "1" || v.Status == "8") && v.Date >= DateTime.Today).OrderBy(v => v.Date);
    const int TotalLimit = 10, ServiceLimit = 2;

    static bool EmailOk(string e) => e != null && Regex.IsMatch(e, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    static bool StrongPassword(string p) => p != null && p.Length >= 8 && p.Any(char.IsUpper) && p.Any(ch => !char.IsLetterOrDigit(ch)) && p.Any(char.IsLower);
    static string B64(string s) { try { return Encoding.UTF8.GetString(Convert.FromBase64String(s ?? "")); } catch { return s; } }

    public void Map(WebApplication app)
    {
        // ---------------- account (L1-L8, T1-T9) ----------------
        Get(app, M + "/notifications/token", x => Results.Text("patients_all", "text/plain"));
        Get(app, "/app/legacy/currentversion.txt", x => Results.Text(db.CurrentAndroidVersion, "text/plain"), auth: false);
        Get(app, M + "/profile/{pesel}", x => db.UserJson(x.P));
        Get(app, "/api/profile/{pesel}/subaccounts", x => db.Patients.Where(p => p.Parent == x.P.Pesel).Select(db.UserJson).ToList());

        Post(app, M + "/registration", x =>
        {
            var b = x.Body; if (b == null) return Msg(400, "Brak danych");
            string pesel = b.S("pesel"), email = b.S("email"), pw = B64(b.S("password"));
            if (!Pesel.Valid(pesel)) return Msg(400, "Nieprawidłowy numer PESEL");
            if (Pesel.Age(pesel, DateTime.Today) < 18) return Msg(400, "Konto może założyć tylko osoba pełnoletnia");
            if (string.IsNullOrWhiteSpace(b.S("firstName")) || string.IsNullOrWhiteSpace(b.S("lastName"))) return Msg(400, "Imię i nazwisko są wymagane");
            if (!EmailOk(email)) return Msg(400, "Nieprawidłowy adres e-mail");
            if (!StrongPassword(pw)) return Msg(400, "Hasło musi mieć co najmniej 8 znaków, dużą i małą literę oraz znak specjalny");
            if (db.Patients.Any(p => p.Pesel == pesel)) return Msg(409, "Użytkownik o podanym numerze PESEL już istnieje");
            if (db.Patients.Any(p => string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase))) return Msg(409, "Podany adres e-mail jest już zajęty");
            var np = new Patient
            {
                Id = db.Patients.Max(p => p.Id) + 1, Pesel = pesel, Password = pw, First = b.S("firstName"), Last = b.S("lastName"), Email = email,
                Phone = b.S("phone"), Address = b.S("address"), House = b.S("house"), Flat = b.S("flat"), City = b.S("city"), Postcode = b.S("postcode"),
                Enabled = false, ConfirmToken = Token()
            };
            db.Patients.Add(np);
            ServerHost.Send("E-MAIL", email, $"Potwierdź rejestrację konta: {x.Base}/registration/confirm/{np.ConfirmToken}");
            return true;
        }, auth: false);
        Get(app, "/registration/confirm/{token}", x =>
        {
            var p = db.Patients.Find(p => p.ConfirmToken != null && p.ConfirmToken == x.R("token"));
            if (p == null) return Results.NotFound("Link jest nieprawidłowy lub został już użyty.");
            p.Enabled = true; p.ConfirmToken = null;
            return Html("Konto potwierdzone", $"Konto {p.Pesel} zostało aktywowane. Możesz się zalogować.");
        }, auth: false);

        Post(app, M + "/profile/{pesel}/subaccounts/registration", x =>
        {
            var b = x.Body; var pesel = b?.S("pesel");
            if (!Pesel.Valid(pesel)) return Msg(400, "Nieprawidłowy numer PESEL");
            if (Pesel.Age(pesel, DateTime.Today) >= 18) return Msg(400, "Wiek: konto dziecka można założyć tylko dla osoby niepełnoletniej");
            if (string.IsNullOrWhiteSpace(b.S("firstName")) || string.IsNullOrWhiteSpace(b.S("lastName"))) return Msg(400, "Imię i nazwisko są wymagane");
            var em = b.S("email"); if (!string.IsNullOrEmpty(em) && !EmailOk(em)) return Msg(400, "E-mail jest nieprawidłowy");
            var ph = b.S("phone"); if (!string.IsNullOrEmpty(ph) && !Regex.IsMatch(ph, @"^(\+48)?\d{9}$")) return Msg(400, "Telefon jest nieprawidłowy");
            if (db.Patients.Any(p => p.Pesel == pesel)) return Msg(409, "Użytkownik o podanym numerze PESEL już istnieje");
            var parent = x.P.Parent != null ? db.Patients.Find(p => p.Pesel == x.P.Parent) : x.P;
            db.Patients.Add(new Patient
            {
                Id = db.Patients.Max(p => p.Id) + 1, Pesel = pesel, First = b.S("firstName"), Last = b.S("lastName"), Email = em, Phone = ph,
                Address = b.S("address") ?? parent.Address, City = b.S("city") ?? parent.City, Postcode = b.S("postcode") ?? parent.Postcode,
                House = parent.House, Flat = parent.Flat, Parent = parent.Pesel
            });
            return true;
        });

        Post(app, M + "/authentication/reset_password", x =>
        {
            string pesel = x.Body?.S("pesel"), email = x.Body?.S("email");
            var p = db.Patients.Find(p => p.Pesel == pesel && p.Password != null && string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase));
            if (p == null) return Msg(404, "Nie znaleziono użytkownika o podanym numerze PESEL i adresie e-mail");
            p.EmailToken = Token();
            ServerHost.Send("E-MAIL", p.Email, $"Reset hasła dla konta {p.Pesel}: otwórz {x.Base}/password/reset/{p.EmailToken} aby otrzymać hasło tymczasowe.");
            return true;
        }, auth: false);
        Get(app, "/password/reset/{token}", x =>
        {
            var p = db.Patients.Find(p => p.EmailToken != null && p.EmailToken == x.R("token"));
            if (p == null) return Results.NotFound("Link jest nieprawidłowy lub został już użyty.");
            p.EmailToken = null; p.Password = "Tymczasowe" + Rnd.Next(1000, 10000) + "!"; p.TempPassword = true;
            ServerHost.Send("E-MAIL", p.Email, $"Hasło tymczasowe dla konta {p.Pesel}: {p.Password}");
            return Html("Hasło zresetowane", $"Hasło tymczasowe: {p.Password}");
        }, auth: false);

        Post(app, M + "/profile/{pesel}/terms-of-services/{type}/accept", x => { if (!x.P.Terms.Contains(x.R("type"))) x.P.Terms.Add(x.R("type")); return true; });

        Post(app, M + "/profile/{pesel}", x =>
        {
            var b = x.Body; if (b == null) return Msg(400, "Brak danych");
            static bool Ok(string s) => !string.IsNullOrWhiteSpace(s);
            if (!Ok(b.S("firstName"))) return Msg(400, "Imię jest wymagane");
            if (!Ok(b.S("lastName"))) return Msg(400, "Nazwisko jest wymagane");
            if (!Regex.IsMatch(b.S("postcode") ?? "", @"^\d{2}-?\d{3}$")) return Msg(400, "Kod pocztowy musi mieć postać 00-000 lub 00000");
            if (!Ok(b.S("city"))) return Msg(400, "Miasto jest wymagane");
            if (!Ok(b.S("address"))) return Msg(400, "Adres jest wymagany");
            var p = x.P;
            p.First = b.S("firstName"); p.Last = b.S("lastName"); p.Postcode = b.S("postcode"); p.City = b.S("city"); p.Address = b.S("address");
            if (b.N("house") != null) p.House = b.S("house");
            if (b.N("flat") != null) p.Flat = b.S("flat");
            if (b.N("nfzConfirmed") != null) p.NfzConfirmed = b.B("nfzConfirmed");
            return new { message = "Dane zostały zapisane", exception = (string)null };
        });

        app.MapPut(M + "/profile/{pesel}/email", (HttpContext c) => Run(c, true, x =>
        {
            var b = x.Body; var ne = b?.S("newEmail");
            if (!EmailOk(ne)) return Msg(400, "Nieprawidłowy adres e-mail");
            if (db.Patients.Any(p => p != x.P && string.Equals(p.Email, ne, StringComparison.OrdinalIgnoreCase))) return Msg(409, "Podany adres e-mail jest już zajęty");
            var type = b.S("confirmationType");
            x.P.NewEmail = ne;
            if (type == "1" || string.Equals(type, "WITH_SMS", StringComparison.OrdinalIgnoreCase))
            {
                x.P.EmailCode = Code();
                ServerHost.Send("SMS", x.P.Phone ?? "(brak telefonu)", $"Kod SMS: {x.P.EmailCode} (zmiana adresu e-mail na {ne})");
            }
            else
            {
                x.P.EmailToken = Token();
                ServerHost.Send("E-MAIL", x.P.Email ?? "(brak e-mail)", $"Potwierdź zmianę adresu e-mail na {ne}: {x.Base}/confirmation/email-change?token={x.P.EmailToken}");
            }
            return true;
        }));
        Get(app, M + "/confirmation/email-change/by-sms", x =>
        {
            var p = db.Patients.Find(p => p.Pesel == x.Q("username"));
            if (p == null || (p != x.Me && p.Parent != x.Me.Pesel)) return Msg(404, "Nie znaleziono użytkownika");
            if (p.EmailCode == null || p.EmailCode != x.Q("token")) return Msg(400, "Nieprawidłowy kod SMS");
            p.Email = p.NewEmail; p.NewEmail = null; p.EmailCode = null;
            return true;
        });
        Get(app, "/confirmation/email-change", x =>
        {
            var p = db.Patients.Find(p => p.EmailToken != null && p.EmailToken == x.Q("token") && p.NewEmail != null);
            if (p == null) return Results.NotFound("Link jest nieprawidłowy lub został już użyty.");
            p.Email = p.NewEmail; p.NewEmail = null; p.EmailToken = null;
            return Html("Adres e-mail zmieniony", $"Nowy adres e-mail: {p.Email}");
        }, auth: false);

        Post(app, M + "/profile/{pesel}/password", x =>
        {
            string cur = B64(x.Body?.S("curPass")), nw = B64(x.Body?.S("newPass"));
            if (x.P.Password == null) return Msg(404, "Nie znaleziono użytkownika");
            if (cur != x.P.Password) return Msg(403, "Aktualne hasło jest nieprawidłowe");
            if (!StrongPassword(nw)) return Msg(400, "Hasło jest za słabe");
            x.P.Password = nw; x.P.TempPassword = false;
            return true;
        });

        Post(app, M + "/profile/{pesel}/phone", x =>
        {
            var phone = Regex.Replace(x.Raw ?? "", @"[\s""-]", "");
            if (!Regex.IsMatch(phone, @"^(\+48)?\d{9}$")) return Msg(400, "Nieprawidłowy numer telefonu");
            if (db.Patients.Any(p => p != x.P && p.Phone == phone)) return Msg(409, "Numer telefonu jest już zajęty");
            x.P.Phone = phone; x.P.PhoneConfirmed = false; x.P.PhoneCode = Code();
            ServerHost.Send("SMS", phone, $"Kod SMS: {x.P.PhoneCode} (potwierdzenie numeru telefonu)");
            return new { message = "Wysłano kod SMS", exception = (string)null };
        });
        Get(app, M + "/profile/{pesel}/phone/confirm", x =>
        {
            if (string.IsNullOrEmpty(x.P.Phone)) return Msg(400, "Brak numeru telefonu");
            x.P.PhoneCode = Code();
            ServerHost.Send("SMS", x.P.Phone, $"Kod SMS: {x.P.PhoneCode} (potwierdzenie numeru telefonu)");
            return true;
        });
        Post(app, M + "/profile/{pesel}/phone/confirm", x =>
        {
            var code = (x.Raw ?? "").Trim().Trim('"');
            if (x.P.PhoneCode == null || code != x.P.PhoneCode) return Msg(400, "Nieprawidłowy kod SMS");
            x.P.PhoneConfirmed = true; x.P.PhoneCode = null;
            return true;
        });

        Get(app, M + "/profile/{pesel}/insurance_payers", x => db.Payers.Select(p => new { id = p.Id, name = p.Name, company = p.Company, disabled = p.Disabled, message = p.Message }).ToList());

        Post(app, M + "/contact", x =>
        {
            var text = x.Body?.S("text");
            if (string.IsNullOrWhiteSpace(text)) return Msg(400, "Treść wiadomości jest wymagana");
            ServerHost.Send("E-MAIL", "kontakt@klinika.example", $"Od: {x.Body.S("nameFrom")} <{x.Body.S("emailFrom")}> (PESEL {x.Me.Pesel}): {text}");
            return true;
        });

        // ---------------- branches, services, doctors, kiosk ----------------
        Get(app, M + "/branches", x => db.Branches.Select(db.BranchJson).ToList());
        Get(app, M + "/branches/configured", x => db.Branches.Where(b => b.Configured).Select(db.BranchJson).ToList());
        Get(app, M + "/branches/{id:long}", x => db.Br(long.Parse(x.R("id"))) is { } b ? db.BranchJson(b) : Msg(404, "Nie znaleziono placówki"));
        Post(app, M + "/services/branches", x =>
        {
            var opts = J.Longs(x.Body);
            var ids = db.Doctors.Where(d => d.Services.Any(s => opts.Contains(s))).SelectMany(db.DoctorBranches).ToHashSet();
            return db.Branches.Where(b => ids.Contains(b.Id)).Select(db.BranchJson).ToList();
        });
        Get(app, M + "/services", x => db.Services.Select(s => db.SvcJson(s)).ToList());
        Get(app, M + "/branches/{id:long}/services", x =>
        {
            long id = long.Parse(x.R("id"));
            var opts = db.Doctors.Where(d => d.Hours.Any(h => h.Branch == id)).SelectMany(d => d.Services).ToHashSet();
            return db.Services.Where(s => opts.Contains(s.OptionId)).Select(s => db.SvcJson(s, id)).ToList();
        });
        Get(app, M + "/employee/{icId:long}/services", x =>
        {
            var d = db.Doctors.Find(d => d.IcId == long.Parse(x.R("icId")));
            return d == null ? Msg(404, "Nie znaleziono lekarza") : d.Services.Select(db.Svc).Where(s => s != null).Select(s => db.SvcJson(s)).ToList();
        });
        Get(app, M + "/doctors/{id:long}", x => db.Doctors.Find(d => d.Id == long.Parse(x.R("id"))) is { } d ? db.DoctorJson(d) : Msg(404, "Nie znaleziono lekarza"));
        Post(app, M + "/doctors", x =>
        {
            var b = x.Body; int? opt = b?.I("serviceOptionId"), fac = b?.I("facilityId"); long? loc = b?.L("locationId");
            return db.Doctors.Where(d => (opt == null || d.Services.Contains(opt.Value)) &&
                    d.Hours.Select(h => db.Br(h.Branch)).Any(br => br != null && (loc == null || br.Id == loc) && (fac == null || br.FacilityId == fac)))
                .Skip(x.QI("page", 0) * x.QI("size", 10000)).Take(x.QI("size", 10000)).Select(d => db.DoctorJson(d)).ToList();
        });
        Post(app, M + "/doctors/search", x =>
        {
            var b = x.Body; long? br = b?.L("branch"), sp = b?.L("speciality"); var key = b?.S("key");
            var list = db.Doctors.Where(d => (br == null || db.DoctorBranches(d).Contains(br.Value)) && (sp == null || d.Services.Contains((int)sp.Value))
                && (string.IsNullOrEmpty(key) || (d.First + " " + d.Last).Contains(key, StringComparison.OrdinalIgnoreCase)));
            return Db.Page(list.Select(d => db.DoctorJson(d)), x.QI("page", 0), x.QI("size", 1000));
        });
        Get(app, M + "/kioski/payers", x => db.Payers.Select(p => new { id = (long)p.Id, name = p.Name, code = p.Code, company = p.Company, kioski = p.Kioski, prescriptions = p.Prescriptions }).ToList());
        Get(app, M + "/kioski/services", x => db.Services.Select(s => new { optionId = (long)s.OptionId, name = s.Name, groupName = s.Group, message = s.Message, kioski = s.Kioski, disabled = false, disabledFromSelection = false, categories = Array.Empty<long>() }).ToList());

        // ---------------- schedules (S1-S3) ----------------
        Post(app, M + "/schedules", x =>
        {
            var b = x.Body ?? new JsonObject();
            var from = DateTime.TryParse(b.S("dateFrom"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var f) ? f.Date : DateTime.Today;
            var to = DateTime.TryParse(b.S("dateTo"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var t) ? t.Date.AddDays(1) : from.AddDays(14);
            if ((to - from).TotalDays > 400) to = from.AddDays(400);
            TimeSpan? hf = TimeSpan.TryParse(b.S("hourFrom"), CultureInfo.InvariantCulture, out var a) ? a : null;
            TimeSpan? ht = TimeSpan.TryParse(b.S("hourTo"), CultureInfo.InvariantCulture, out var z) ? z : null;
            return db.Slots(from, to, b.L("employeeId"), b.I("serviceOptionId"), b.L("locationId"), b.I("facilityId"), b.B("nfz"), hf, ht).Select(db.SlotJson).ToList();
        });
        Get(app, M + "/doctors/services/{opt:int}/schedules", x =>
        {
            int opt = int.Parse(x.R("opt")); int? fac = int.TryParse(x.Q("facilityId"), out var ff) && ff != 0 ? ff : null;
            int days = x.QI("dayOffset", 7), page = x.QI("page", 0), size = x.QI("offset", 10);
            var from = DateTime.Today; var to = from.AddDays(days + 1);
            return db.Doctors.Where(d => d.Services.Contains(opt) && d.Hours.Any(h => fac == null || db.Br(h.Branch)?.FacilityId == fac))
                .Select(d => (d, s: db.Slots(from, to, d.IcId, opt, null, fac).ToList()))
                .OrderBy(p => p.s.Count == 0 ? DateTime.MaxValue : p.s[0].Start).ThenBy(p => p.d.Id)
                .Skip(page * size).Take(size).Select(p => db.DoctorJson(p.d, p.s, p.s.Count == 0)).ToList();
        });
        Get(app, M + "/doctors/services/{opt:int}/available", x =>
        {
            int opt = int.Parse(x.R("opt")); int? fac = int.TryParse(x.Q("facilityId"), out var ff) && ff != 0 ? ff : null;
            var from = long.TryParse(x.Q("dateFrom"), out var ms) ? new DateTime(1970, 1, 1).AddMilliseconds(ms) : DateTime.Now;
            var to = from.Date.AddDays(x.QI("days", 8) + 1);
            var items = db.Doctors.Where(d => d.Services.Contains(opt))
                .Select(d => new { doctorId = d.IcId, schedules = db.Slots(from, to, d.IcId, opt, null, fac).Select(db.SlotJson).ToList() })
                .Where(i => i.schedules.Count > 0);
            return Db.Page(items, x.QI("page", 0), x.QI("size", 10));
        });

        // ---------------- appointments (A1-A12, W1) ----------------
        Get(app, M + "/profile/{pesel}/appointments/pending", x => Db.Page(Pending(x.P).Select(db.VisitJson), 0, 1000));
        Post(app, M + "/profile/{pesel}/appointments/list", x =>
        {
            var day = x.Body?.D("date"); var search = x.Body?.S("search");
            bool Hit(Visit v) => string.IsNullOrEmpty(search) || new[] { db.Svc(v.OptionId)?.Name, db.Br(v.Branch)?.Name,
                db.Doctors.Find(d => d.Id == v.Doctor) is { } d ? d.First + " " + d.Last : null }.Any(t => t != null && t.Contains(search, StringComparison.OrdinalIgnoreCase));
            var list = db.Visits.Where(v => v.Pesel == x.P.Pesel && v.Status != "2" && (day == null || v.Date.Date == day.Value.Date) && Hit(v))
                .OrderByDescending(v => v.Date).Select(db.VisitJson);
            return Db.Page(list, x.QI("page", 0), x.QI("size", 1000));
        });
        Get(app, M + "/profile/{pesel}/appointments/left", x => Math.Max(0, TotalLimit - Pending(x.P).Count()));
        Get(app, M + "/profile/{pesel}/appointments/left/service/{sid:int}", x => Math.Max(0, ServiceLimit - Pending(x.P).Count(v => v.OptionId == int.Parse(x.R("sid")))));
        Get(app, M + "/banners/patient", x =>
        {
            var p = db.Patients.Find(p => p.Pesel == x.Q("pesel")) ?? x.Me; int age = Pesel.Age(p.Pesel, DateTime.Today);
            return db.Banners.Where(b => b.Active && (b.MinAge == null || age >= b.MinAge) && (b.MaxAge == null || age <= b.MaxAge)).Select(b => new
            {
                id = b.Id, active = b.Active, dateFrom = DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"), dateTo = DateTime.Today.AddDays(60).ToString("yyyy-MM-dd"),
                diseaseCodes = (string)null, imageFileName = b.Image, maxAge = b.MaxAge, minAge = b.MinAge, payers = Array.Empty<object>(),
                redirectUrl = b.Url, slot = "DASHBOARD", targetGender = (string)null
            }).ToList();
        });
        Post(app, M + "/profile/{pesel}/payments", x =>
        {
            var s = db.Svc(x.Body?.I("optionId") ?? -1);
            // Every method, those the service lacks disabled: the app hides a method only when it is listed disabled.
            return s == null ? Msg(404, "Nie znaleziono usługi") : db.PaymentMethods.Select(p => new { id = p.Id, name = p.Name, comment = p.Comment, disabled = p.Disabled || !s.Payments.Contains(p.Id) }).ToList();
        });
        Post(app, M + "/profile/{pesel}/appointments/recommendations/", x =>
        {
            var ids = J.Longs(x.Body);
            return db.Visits.Where(v => v.Pesel == x.P.Pesel && ids.Contains(7000 + v.Id) && v.Recommendation != null)
                .Select(v => new { id = (long?)v.Id, title = "Zalecenia", content = v.Recommendation, date = (DateTime?)v.Date, path = (string)null, patientId = (int?)null, researchId = (int?)null, size = (int?)null }).ToList();
        });
        Visit Find(Ctx x) { var id = x.Body is JsonArray a ? J.Longs(a).FirstOrDefault() : x.Body?.L("icVisitId") ?? x.Body?.L("id"); return db.Visits.Find(v => v.Id == id && v.Pesel == x.P.Pesel); }
        Post(app, M + "/profile/{pesel}/appointments/cancel/", x =>
        {
            var v = Find(x); if (v == null || v.Status == "2") return Msg(404, "Nie znaleziono wizyty");
            if (v.Date < DateTime.Now) return Msg(400, "Nie można odwołać wizyty, która już się odbyła");
            v.Status = "2"; v.WaitingOnlinePayment = false;
            return true;
        });
        Post(app, M + "/profile/{pesel}/appointments/confirm/", x =>
        {
            var v = Find(x); if (v == null || v.Status == "2") return Msg(404, "Nie znaleziono wizyty");
            v.Status = "8"; v.RoomName ??= db.Doctors.Find(d => d.Id == v.Doctor)?.Room ?? "Gabinet 1"; v.ExaminationId ??= "A" + (100 + v.Id);
            return true;
        });
        Post(app, M + "/profile/{pesel}/appointments/rate", x =>
        {
            var v = Find(x); if (v == null) return Msg(404, "Nie znaleziono wizyty");
            var r = x.Body.I("rating");
            if (v.RatingDisabled || v.Rated || v.Date > DateTime.Now || r is null or < 1 or > 5) return Msg(400, "Ocena wizyty jest niedostępna");
            v.Rated = true; v.Rating = r; v.Feedback = x.Body.S("feedback");
            return true;
        });
        Post(app, M + "/profile/{pesel}/appointments", x =>
        {
            var b = x.Body; if (b == null) return Msg(400, "Brak danych", Exc + "InvalidAppointmentException");
            var sch = b.N("schedule"); var spec = b.N("speciality");
            var doc = db.Doctors.Find(d => d.Id == b.L("doctorId")) ?? db.Doctors.Find(d => d.IcId == sch?.L("employeeId"));
            var svc = db.Svc(spec?.I("optionId") ?? -1); var start = sch?.D("startTime");
            var br = db.Br(b.L("branchId") ?? sch?.L("locationId") ?? -1);
            if (doc == null || svc == null || start == null || br == null) return Msg(400, "Niepełne dane wizyty", Exc + "InvalidAppointmentException");
            var pm = db.Pm(b.L("paymentMethodId") ?? -1);
            if (pm == null || pm.Disabled || !svc.Payments.Contains(pm.Id)) return Msg(400, "Nieznany sposób płatności", Exc + "PaymentMethodNotFoundException");
            int? payerId = int.TryParse(b.S("payerId"), out var pid) && pid > 0 ? pid : null;
            if (payerId != null && db.Payers.Find(p => p.Id == payerId) is { Disabled: true }) return Msg(400, "Płatnik jest niedostępny", Exc + "InvalidPaymentException");
            var age = Pesel.Age(x.P.Pesel, start.Value);
            if (age < doc.MinAge || age > doc.MaxAge) return Msg(400, $"Lekarz przyjmuje pacjentów w wieku {doc.MinAge}-{doc.MaxAge} lat.", Exc + "ICVisitRegException");
            if (!db.Slots(start.Value.Date, start.Value.Date.AddDays(1), doc.IcId, svc.OptionId, br.Id).Any(s => s.Start == start.Value))
                return Msg(400, "Wybrany termin jest już niedostępny. Wybierz inny termin.", Exc + "ICVisitRegException");
            var pending = Pending(x.P).ToList();
            if (pending.Count(v => v.OptionId == svc.OptionId) >= ServiceLimit || pending.Count >= TotalLimit)
                return Msg(451, "Limit wizyt dla tej usługi został wykorzystany");
            bool online = string.Equals(pm.Name, "Płatność online", StringComparison.OrdinalIgnoreCase);
            var v = new Visit
            {
                Id = db.Visits.Count == 0 ? 1 : db.Visits.Max(v => v.Id) + 1, Pesel = x.P.Pesel, Doctor = doc.Id, Branch = br.Id, OptionId = svc.OptionId,
                Date = start.Value, PayMethod = pm.Id, Payer = payerId, WaitingOnlinePayment = online
            };
            db.Visits.Add(v);
            return new { message = online ? $"{x.Base}/payments/{v.Id}" : "Wizyta została zarejestrowana", exception = (string)null };
        });
        Post(app, M + "/profile/{pesel}/appointments/new_payment", x =>
        {
            var v = Find(x); if (v == null || v.Status == "2") return Msg(404, "Nie znaleziono wizyty");
            if (!v.WaitingOnlinePayment) return Msg(400, "Wizyta nie oczekuje na płatność", Exc + "InvalidPaymentException");
            return new { message = $"{x.Base}/payments/{v.Id}", exception = (string)null };
        });
        Get(app, M + "/profile/{pesel}/appointments/{aid:int}/video-room/status", x =>
        {
            var v = db.Visits.Find(v => v.Id == int.Parse(x.R("aid")) && v.Pesel == x.P.Pesel);
            if (v == null) return Msg(404, "Nie znaleziono wizyty");
            if (db.Svc(v.OptionId)?.Tele != true || v.Status == "2") return Results.Content("null", "application/json");
            bool online = DateTime.Now >= v.Date.AddMinutes(-10) && DateTime.Now <= v.Date.AddMinutes(30);
            var join = v.Date.AddMinutes(-10); var leave = v.Date.AddDays(-1);
            return new { appointmentIcId = v.Id, doctorJoinDate = join, doctorLastJoinDate = join, doctorLeaveDate = leave, doctorLastLeaveDate = leave, doctorOnline = online };
        });
        // online-payment gateway stand-in: never paid
        Get(app, "/payments/{id:int}", x =>
        {
            ServerHost.Send("PAYMENT", "visit " + x.R("id"), "Płatność nieopłacona (UNPAID)");
            return Html("Płatność online", $"Wizyta {x.R("id")}: płatność nieopłacona (status UNPAID).");
        }, auth: false);

        // ---------------- prescriptions ----------------
        Get(app, M + "/profile/{pesel}/prescriptions", x => // in the order stored; the app sorts by date
            Db.Page(db.Prescriptions.Where(r => r.Pesel == x.P.Pesel).Select(db.RxJson), x.QI("page", 0), x.QI("size", 500)));
        Post(app, M + "/profile/{pesel}/prescriptions", x =>
        {
            var b = x.Body; if (b == null) return Results.Text("Brak danych zamówienia", statusCode: 400);
            var drugs = (b.N("drugs") as JsonArray)?.Select(J.Str).Where(s => !string.IsNullOrWhiteSpace(s)).ToArray() ?? [];
            if (drugs.Length == 0) return Results.Text("Podaj nazwę przynajmniej jednego leku", statusCode: 400);
            var br = db.Br(b.N("branch")?.L("id") ?? -1);
            if (br == null) return Results.Text("Wybierz placówkę", statusCode: 400);
            db.Prescriptions.Add(new Rx
            {
                Id = db.Prescriptions.Count == 0 ? 1 : db.Prescriptions.Max(r => r.Id) + 1, Pesel = x.P.Pesel, Drugs = drugs, Branch = br.Id,
                Title = b.S("title") ?? "Zamówienie recepty", Description = b.S("description"), Partial = b.B("partial"), Status = 0,
                OrderDate = DateTime.TryParse(b.S("orderDate"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var od) ? od.ToString("yyyy-MM-ddTHH:mm:ss") : DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")
            });
            return true;
        });
        Get(app, M + "/patients/{pesel}/eprescriptions", x => db.ECodes.Where(e => e.Pesel == x.P.Pesel).Select(e => new
        {
            patientId = (int)x.P.Id, releaseDate = DateTime.Today.AddDays(e.Day).ToString("yyyy-MM-dd"), code = e.Code, name = e.Name, dose = e.Dose, amount = e.Amount, prescriptionKey = e.Key
        }).ToList());

        // ---------------- diets, research, RTG, USG (lists and PDFs) ----------------
        Get(app, M + "/profile/{pesel}/diets", x => Db.Page(db.Diets.Where(d => d.Pesel == x.P.Pesel).Select(d => new
        {
            id = d.Id, doctorFirstName = d.DoctorFirstName, doctorLastName = d.DoctorLastName, downloaded = d.Downloaded,
            uploadDate = DateTime.Today.AddDays(d.Day), uploaderId = d.UploaderId, userId = x.P.Id
        }), x.QI("page", 0), x.QI("size", 50)));
        Any(app, M + "/profile/{pesel}/diets/{id:long}/download", x =>
        {
            var d = db.Diets.Find(d => d.Id == long.Parse(x.R("id")) && d.Pesel == x.P.Pesel);
            if (d == null) return Msg(404, "Nie znaleziono diety");
            d.Downloaded = true;
            return PdfResult($"dieta-{d.Id}.pdf", Pdf.Make(d.Title, $"Pacjent: {x.P.First} {x.P.Last}", $"Lekarz: {d.DoctorFirstName} {d.DoctorLastName}", d.Content));
        });
        foreach (var (kind, list, single) in new[] { ("research", "medical_research", "medical_research/{id:long}"), ("rtg", "rtg", "rtg/single/{id:long}"), ("usg", "usg", "usg/{id:long}") })
        {
            Post(app, M + "/profile/{pesel}/" + list, x =>
            {
                var key = (x.Raw ?? "").Trim().Trim('"');
                var docs = db.Documents.Where(d => d.Kind == kind && d.Pesel == x.P.Pesel && (key == "" || d.Title.Contains(key, StringComparison.OrdinalIgnoreCase))).OrderByDescending(d => d.Day);
                return Db.Page(docs.Select(db.DocJson), x.QI("page", 0), x.QI("size", 10000));
            });
            Any(app, M + "/profile/{pesel}/" + single, x =>
            {
                var d = db.Documents.Find(d => d.Kind == kind && d.Id == long.Parse(x.R("id")) && d.Pesel == x.P.Pesel);
                if (d == null) return Msg(404, "Nie znaleziono dokumentu");
                return PdfResult($"{kind}-{d.Id}.pdf", Pdf.Make(d.Title, $"Pacjent: {x.P.First} {x.P.Last} (PESEL {x.P.Pesel})", $"Data: {DateTime.Today.AddDays(d.Day):yyyy-MM-dd}", d.Content));
            });
        }

        // ---------------- Google directions stand-in ----------------
        Func<Ctx, object> directions = x =>
        {
            static (double, double)? P(string s)
            {
                var parts = (s ?? "").Split(',');
                return parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var a) && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var b) ? (a, b) : null;
            }
            // Only "lat,lng" pairs are read here, and anything else gives INVALID_REQUEST with no
            // routes. The public Google Directions service also accepts addresses and place IDs
            // and geocodes them.
            var o = P(x.Q("origin")); var d = P(x.Q("destination"));
            if (o == null || d == null) return new { routes = Array.Empty<object>(), status = "INVALID_REQUEST" };
            var (la1, lo1) = o.Value; var (la2, lo2) = d.Value;
            // The route is a fixed four-point dog-leg from origin to destination, not a road route
            // as Google returns. The first turn is at the origin's latitude and the midpoint
            // longitude.
            var pts = new[] { (la1, lo1), (la1, (lo1 + lo2) / 2), ((la1 + la2) / 2, (lo1 + lo2) / 2), (la2, lo2) };
            var enc = Polyline.Encode(pts);
            // Distance is the flat-earth straight line times 1.3, where Google measures along
            // roads. For example, two points 0.1° of latitude apart give 11.1 km × 1.3 = 14.43 km,
            // so distance.value is 14430. The duration text is then (int)(14.43 × 1.5) + 1 = 22
            // min, and duration.value is (int)(14.43 × 90) + 60 = 1358 s, not a traffic-based
            // estimate.
            double km = Math.Sqrt(Math.Pow((la2 - la1) * 111, 2) + Math.Pow((lo2 - lo1) * 111 * Math.Cos(la1 * Math.PI / 180), 2)) * 1.3;
            var leg = new { distance = new { text = $"{km:0.0} km", value = (int)(km * 1000) }, duration = new { text = $"{(int)(km * 1.5) + 1} min", value = (int)(km * 90) + 60 },
                start_location = new { lat = la1, lng = lo1 }, end_location = new { lat = la2, lng = lo2 } };
            return new
            {
                geocoded_waypoints = Array.Empty<object>(),
                routes = new[] { new { summary = "Trasa", legs = new[] { leg }, overview_polyline = new { points = enc }, overviewPolyline = new { points = enc } } },
                status = "OK"
            };
        };
        // No API key is checked, and every query parameter except origin and destination (mode,
        // waypoints, alternatives and so on) is ignored. Google answers REQUEST_DENIED without a
        // valid key, and it honours those parameters.
        Get(app, "/maps/api/directions/json", directions, auth: false);
        Get(app, "/directions/json", directions, auth: false);
    }
}
