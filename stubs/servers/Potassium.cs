// Stand-in for Potassium, the apps' web API (043 RegistrationClient, GeneralMobileAppClient and
// CeriumClient, 034 PotassiumBatchLoggerClient, 033 PotassiumClient), from the seed data in
// data/potassium.json and the state in state.json:
//   registration/*   the yard people of the seed data sign up: an OTP is sent by "SMS" to their
//                    number, checked, and a sign-in account (username = the number, password = the
//                    PIN) is made for Oxygen; the PIN can be reset with another OTP
//   generalMobileApp/getEnabledCarbonWorkflowsRequest
//                    the person's stockyards with their workflow packages (Bearer)
//   cerium/*         members whose ID number is on a policy register (OTP by "SMS"), get a sign-in
//                    account (username = profile id, password made here), read their policy, and
//                    request assistance, whose state moves on with time (assigned, travelling,
//                    arrived; or a company for services no provider does) until done or cancelled
//   Diagnostic/LogBatch  the apps' log entries (Bearer), counted and written to .state/diagnostics.log
//   ServiceBus/Send, ServiceBus/RelayRequest
//                    DictionaryMessage JSON (DataContractJsonSerializer) with a Context header:
//                    "CarbonUpload" checks that the workflow's data is in its upload container;
//                    "ReleaseAuthorization" answers whether a vehicle in stock may be released
// Bodies are read and written as DataContractJsonSerializer does: exact PascalCase names, Guids as
// strings, enums as numbers, dates as "\/Date(ms)\/".
using System.Globalization;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace Servers;

public static class Potassium
{
    private const string Scope = "potassiumservice";
    private const string GeneralError = "Something went wrong. Please try again.";

    public static void Map(RouteGroupBuilder group, Paths paths, Store store, Tokens tokens, Otps otps, BlobAccounts blobs)
    {
        MapRegistration(group, paths, store, otps);
        MapGeneralMobileApp(group, paths, tokens);
        MapCerium(group, paths, store, tokens, otps);
        MapDiagnostic(group, paths, store, tokens);
        MapServiceBus(group, paths, store, tokens, blobs);
    }

    // ---------------------------------------------------------------- registration (Silicon)

    private static void MapRegistration(RouteGroupBuilder group, Paths paths, Store store, Otps otps)
    {
        group.MapPost("/registration/requestOtp", async (HttpRequest http) =>
        {
            var request = await Body(http);
            var mobile = Json.NormalizeMobile(Str(request, "MobileNumber"));
            var person = PersonByMobile(paths, mobile);
            var response = MobileResponse(request, person == null ? $"We could not find anyone with the cellphone number {Str(request, "MobileNumber")}. Please ask your supervisor to add you." : null);
            if (person != null)
                otps.Send("registration:" + mobile, mobile, "Your Syretia verification code is {0}.");
            response["OtpSentSuccessfully"] = person != null;
            return Respond(response);
        });

        group.MapPost("/registration/validateOtp", async (HttpRequest http) =>
        {
            var request = await Body(http);
            var mobile = Json.NormalizeMobile(Str(request, "MobileNumber"));
            var person = PersonByMobile(paths, mobile);
            var valid = person != null && otps.Check("registration:" + mobile, Str(request, "Otp"));
            var response = MobileResponse(request, valid ? null : "The code is not correct or has expired. Please check it or ask for a new one.");
            response["IsValidOtp"] = valid;
            response["Person"] = valid ? PersonDto(store, person) : null;
            if (valid)
                LinkDevice(store, request, person);
            return Respond(response);
        });

        group.MapPost("/registration/createUser", async (HttpRequest http) =>
        {
            var request = await Body(http);
            var mobile = Json.NormalizeMobile(Str(request, "MobileNumber"));
            var person = PersonByMobile(paths, mobile);
            var pin = Str(request, "Password") ?? string.Empty;
            string error = null;
            if (person == null)
                error = "We could not find anyone with this cellphone number.";
            else if (AccountOf(store, PersonId(person)) != null)
                error = "You already have a login. Sign in with your PIN, or reset it.";
            else if (pin.Length < 4)
                error = "Your PIN must have at least 4 digits.";
            else if (!otps.Use("registration:" + mobile, Str(request, "Otp")))
                error = "The code is not correct or has expired. Please ask for a new one.";

            if (error == null)
            {
                store.Write(s =>
                {
                    s.Accounts.Add(new Account
                    {
                        Username = mobile, PasswordHash = Passwords.Hash(pin), Subject = PersonId(person),
                        Name = $"{person["firstname"]} {person["surname"]}", MobileNumber = mobile, Kind = "person",
                    });
                    return 0;
                });
                LinkDevice(store, request, person);
                Console.WriteLine($"Potassium: login made for {person["firstname"]} {person["surname"]} (username {mobile})");
            }
            var response = MobileResponse(request, error);
            response["Person"] = error == null ? PersonDto(store, person) : null;
            response["UserCreated"] = error == null;
            return Respond(response);
        });

        group.MapPost("/registration/requestResetPasswordOtp", async (HttpRequest http) =>
        {
            var request = await Body(http);
            var person = PersonById(paths, Guid(request, "PersonId"));
            var account = person == null ? null : AccountOf(store, PersonId(person));
            var response = MobileResponse(request, account == null ? "We could not find a login for you. Please register first." : null);
            if (account != null)
                otps.Send("reset:" + Json.Id(PersonId(person)), account.MobileNumber, "Your Syretia PIN reset code is {0}.");
            response["OtpSentSuccessfully"] = account != null;
            return Respond(response);
        });

        group.MapPost("/registration/validateResetPasswordOtp", async (HttpRequest http) =>
        {
            var request = await Body(http);
            var person = PersonById(paths, Guid(request, "PersonId"));
            var pin = Str(request, "Password") ?? string.Empty;
            var account = person == null ? null : AccountOf(store, PersonId(person));
            string error = null;
            if (account == null)
                error = "We could not find a login for you. Please register first.";
            else if (pin.Length < 4)
                error = "Your PIN must have at least 4 digits.";
            else if (!otps.Use("reset:" + Json.Id(PersonId(person)), Str(request, "Otp")))
                error = "The code is not correct or has expired. Please ask for a new one.";
            if (error == null)
            {
                store.Write(s =>
                {
                    s.Accounts.First(a => a.Subject == account.Subject).PasswordHash = Passwords.Hash(pin);
                    s.RefreshGrants.RemoveAll(g => g.Username == account.Username);
                    return 0;
                });
                Console.WriteLine($"Potassium: PIN reset for {account.Name} (username {account.Username})");
            }
            var response = MobileResponse(request, error);
            response["HasPasswordReset"] = error == null;
            response["IsValidOtp"] = error == null;
            return Respond(response);
        });

        group.MapPost("/registration/deactivatePhysicalDevicePersonLink", async (HttpRequest http) =>
        {
            var request = await Body(http);
            var personId = Guid(request, "PersonId");
            var deviceId = Str(request, "DeviceId") ?? string.Empty;
            var removed = store.Write(s => s.DeviceLinks.Remove(deviceId, out var linked) && linked == personId);
            var response = MobileResponse(request, removed ? null : "This device is not linked to you.");
            response["Deactivated"] = removed;
            return Respond(response);
        });

        group.MapPost("/registration/canGoOnDuty", async (HttpRequest http) =>
        {
            var request = await Body(http);
            var personId = Guid(request, "PersonId");
            var linked = store.Read(s => s.DeviceLinks.TryGetValue(Str(request, "DeviceId") ?? string.Empty, out var p) && p == personId);
            var canGo = PersonById(paths, personId) != null && AccountOf(store, personId) != null && linked;
            var response = MobileResponse(request, canGo ? null : "You cannot go on duty on this device. Register on it first.");
            response["CanGoOnDuty"] = canGo;
            response["IsUnhandledException"] = false;
            return Respond(response);
        });

        group.MapPost("/registration/getAppDisplayInfo", async (HttpRequest http) =>
        {
            var request = await Body(http);
            var person = PersonById(paths, Guid(request, "PersonId"));
            var response = MobileResponse(request, person == null ? "We could not find you." : null);
            response["ShowContactSection"] = person != null && ((bool?)person["showContactSection"] ?? true);
            return Respond(response);
        });
    }

    // ---------------------------------------------------------------- general mobile app (Silicon)

    private static void MapGeneralMobileApp(RouteGroupBuilder group, Paths paths, Tokens tokens)
    {
        group.MapPost("/generalMobileApp/getEnabledCarbonWorkflowsRequest", async (HttpRequest http) =>
        {
            var claims = tokens.Bearer(http, Scope);
            if (claims == null)
                return Results.Unauthorized();
            var request = await Body(http);
            var personId = Guid(request, "PersonId");
            if (personId != Tokens.SubjectOf(claims))
                return Results.StatusCode(403);
            var person = PersonById(paths, personId);
            var data = paths.ReadData("potassium.json");
            var yards = new JsonArray();
            foreach (var nodeId in person?["stockyards"]?.AsArray() ?? new JsonArray())
            {
                var yard = data["stockyards"].AsArray().FirstOrDefault(y => (string)y["nodeId"] == (string)nodeId);
                if (yard == null)
                    continue;
                yards.Add(new JsonObject
                {
                    ["DisplayName"] = (string)yard["displayName"],
                    ["LinkedCarbonWorkflows"] = yard["carbonPackages"].DeepClone(),
                    ["LinkedNodeDropdownValues"] = new JsonArray(yard["dropdownValues"].AsArray().Select(v => (JsonNode)new JsonObject
                    {
                        ["Field"] = (string)v["field"], ["Id"] = (string)v["id"], ["Value"] = (string)v["value"],
                    }).ToArray()),
                    ["NodeId"] = (string)yard["nodeId"],
                });
            }
            var response = MobileResponse(request, person == null ? "We could not find you." : null);
            response["EnabledCarbonWorkflows"] = yards;
            return Respond(response);
        });
    }

    // ---------------------------------------------------------------- cerium (member apps)

    private static void MapCerium(RouteGroupBuilder group, Paths paths, Store store, Tokens tokens, Otps otps)
    {
        group.MapPost("/cerium/register", async (HttpRequest http) =>
        {
            var request = await Body(http);
            var identification = (Str(request, "IdentificationNumber") ?? string.Empty).Trim();
            var mobile = Json.NormalizeMobile(Str(request, "MobileNumber"));
            var policy = paths.ReadData("potassium.json")["policies"].AsArray()
                .FirstOrDefault(p => (string)p["holder"]["identificationNumber"] == identification);
            string error = null;
            if (policy == null)
                error = $"We could not find a policy for ID number {identification}. Please call the call centre.";
            else if (Json.NormalizeMobile((string)policy["holder"]["mobileNumber"]) != mobile)
                error = "This cellphone number is not the one on your policy. Please call the call centre.";
            var response = CeriumResponse(request, error);
            if (error != null)
            {
                response["CeriumProfileId"] = null;
                return Respond(response);
            }

            var profile = store.Write(s =>
            {
                var existing = s.Profiles.FirstOrDefault(p => p.IdentificationNumber == identification);
                if (existing == null)
                {
                    existing = new CeriumProfile { ProfileId = System.Guid.NewGuid(), IdentificationNumber = identification };
                    s.Profiles.Add(existing);
                }
                existing.PolicyId = (string)policy["policyId"];
                existing.Firstname = Str(request, "Firstname");
                existing.Surname = Str(request, "Surname");
                existing.MobileNumber = mobile;
                return existing;
            });
            otps.Send("cerium:" + Json.Id(profile.ProfileId), mobile, "Your verification code is {0}.");
            response["CeriumProfileId"] = Json.Id(profile.ProfileId);
            return Respond(response);
        });

        group.MapPost("/cerium/submitOtpVerification", async (HttpRequest http) =>
        {
            var request = await Body(http);
            var profileId = Guid(request, "CeriumProfileId");
            var profile = store.Read(s => s.Profiles.FirstOrDefault(p => p.ProfileId == profileId));
            var valid = profile != null && otps.Use("cerium:" + Json.Id(profileId), Str(request, "Otp"));
            var response = CeriumResponse(request, valid ? null : "The code is not correct or has expired.");
            if (valid)
            {
                var username = Json.Id(profileId);
                var password = Passwords.Random(20);
                store.Write(s =>
                {
                    s.Accounts.RemoveAll(a => a.Username == username);
                    s.RefreshGrants.RemoveAll(g => g.Username == username);
                    s.Accounts.Add(new Account
                    {
                        Username = username, PasswordHash = Passwords.Hash(password), Subject = profileId,
                        Name = $"{profile.Firstname} {profile.Surname}", MobileNumber = profile.MobileNumber, Kind = "member",
                    });
                    s.Profiles.First(p => p.ProfileId == profileId).Verified = true;
                    return 0;
                });
                Console.WriteLine($"Potassium: member {profile.Firstname} {profile.Surname} verified (username {username})");
                response["Password"] = password;
                response["Username"] = username;
            }
            else
            {
                response["Password"] = null;
                response["Username"] = null;
            }
            return Respond(response);
        });

        group.MapPost("/cerium/getPolicyInformation", async (HttpRequest http) =>
        {
            var (request, profile, denied) = await Member(http, store, tokens);
            if (denied != null)
                return denied;
            var data = paths.ReadData("potassium.json");
            var policy = PolicyOf(data, profile);
            var response = CeriumResponse(request, policy == null ? "We could not find your policy." : null);
            response["IsPolicyActive"] = policy != null && (bool)policy["isActive"];
            response["Policy"] = policy == null ? null : PolicyDto(data, policy);
            return Respond(response);
        });

        group.MapPost("/cerium/requestPolicyPdf", async (HttpRequest http) =>
        {
            var (request, profile, denied) = await Member(http, store, tokens);
            if (denied != null)
                return denied;
            var policy = PolicyOf(paths.ReadData("potassium.json"), profile);
            if (policy != null)
                Console.WriteLine($"Potassium: policy document of {policy["policyNumber"]} sent to {policy["holder"]["email"]}");
            return Respond(CeriumResponse(request, policy == null ? "We could not find your policy." : null));
        });

        group.MapPost("/cerium/requestAssistance", async (HttpRequest http) =>
        {
            var (request, profile, denied) = await Member(http, store, tokens);
            if (denied != null)
                return denied;
            var data = paths.ReadData("potassium.json");
            var policy = PolicyOf(data, profile);
            var serviceId = Guid(request, "ServiceDefinitionId");
            var service = data["serviceDefinitions"].AsArray().FirstOrDefault(s => System.Guid.Parse((string)s["id"]) == serviceId);
            var vehicleKey = Str(request["SelectedVehicle"], "Key");
            var location = request["AssistanceLocation"];
            string error = null;
            if (policy == null || !(bool)policy["isActive"])
                error = "Your policy is not active. Please call the call centre.";
            else if (service == null || !policy["enabledServices"].AsArray().Any(s => System.Guid.Parse((string)s) == serviceId))
                error = "This service is not part of your policy.";
            else if ((bool)service["requiresVehicleSelection"] && !VehicleCovers(policy, vehicleKey, serviceId))
                error = "Please choose a vehicle on your policy that is covered for this service.";
            else if (location == null)
                error = "We need to know where you are.";
            else if (store.Read(s => s.Cases.Any(c => c.ProfileId == profile.ProfileId && IsOpen(c, data))))
                error = "You already have an open request. Cancel it before asking again.";
            var response = CeriumResponse(request, error);
            if (error != null)
                return Respond(response);

            var brokerageId = Guid(request, "BrokerageId");
            var created = store.Write(s =>
            {
                var number = 100001 + s.Cases.Count;
                var providers = Matching(data["serviceProviders"], service);
                var companies = Matching(data["companies"], service);
                var @case = new AssistanceCase
                {
                    BrokerageId = brokerageId == System.Guid.Empty ? System.Guid.NewGuid() : brokerageId,
                    CaseId = System.Guid.NewGuid(),
                    CaseServiceId = System.Guid.NewGuid(),
                    Reference = "CS" + number,
                    CaseServiceReference = $"CS{number}-1",
                    ProfileId = profile.ProfileId,
                    ServiceDefinitionId = serviceId,
                    VehicleKey = vehicleKey,
                    Latitude = (double?)location["Latitude"] ?? 0,
                    Longitude = (double?)location["Longitude"] ?? 0,
                    Instructions = Str(request, "Instructions"),
                    CreatedUtc = DateTime.UtcNow,
                    ScheduledUtc = DcjsDate(Str(request, "ScheduledDate")),
                    ProviderPersonId = providers.Count > 0 ? System.Guid.Parse((string)providers[number % providers.Count]["personId"]) : null,
                    CompanyId = providers.Count == 0 && companies.Count > 0 ? System.Guid.Parse((string)companies[number % companies.Count]["id"]) : null,
                };
                s.Cases.Add(@case);
                return @case;
            });
            Console.WriteLine($"Potassium: assistance {created.Reference} ({service["displayName"]}) for {profile.Firstname} {profile.Surname} at {created.Latitude.ToString(CultureInfo.InvariantCulture)},{created.Longitude.ToString(CultureInfo.InvariantCulture)}");
            response["BrokerageId"] = Json.Id(created.BrokerageId);
            response["CaseId"] = Json.Id(created.CaseId);
            response["CaseServiceId"] = Json.Id(created.CaseServiceId);
            response["CaseServiceReference"] = created.CaseServiceReference;
            response["Reference"] = created.Reference;
            return Respond(response);
        });

        group.MapPost("/cerium/getAssistanceRequestState", async (HttpRequest http) =>
        {
            var (request, profile, denied) = await Member(http, store, tokens);
            if (denied != null)
                return denied;
            var brokerageId = Guid(request, "BrokerageId");
            var found = store.Read(s => s.Cases.FirstOrDefault(c => c.BrokerageId == brokerageId && c.ProfileId == profile.ProfileId));
            var response = CeriumResponse(request, found == null ? "We could not find this request." : null);
            if (found == null)
                return Respond(response);
            var data = paths.ReadData("potassium.json");
            var (state, provider, company, latitude, longitude) = Progress(found, data);
            response["AssignedCompany"] = company == null ? null : new JsonObject { ["Id"] = (string)company["id"], ["Name"] = (string)company["name"] };
            response["AssignedServiceProvider"] = provider == null ? null : ProviderDto(provider, latitude, longitude);
            response["State"] = state;
            return Respond(response);
        });

        group.MapPost("/cerium/cancelAssistanceRequest", async (HttpRequest http) =>
        {
            var (request, profile, denied) = await Member(http, store, tokens);
            if (denied != null)
                return denied;
            var brokerageId = Guid(request, "BrokerageId");
            var data = paths.ReadData("potassium.json");
            var error = store.Write(s =>
            {
                var found = s.Cases.FirstOrDefault(c => c.BrokerageId == brokerageId && c.ProfileId == profile.ProfileId);
                if (found == null)
                    return "We could not find this request.";
                var state = Progress(found, data).State;
                if (state == 4)
                    return "This request was already cancelled.";
                if (state == 5)
                    return "Help has already arrived. Please call the call centre.";
                found.CancelledUtc = DateTime.UtcNow;
                Console.WriteLine($"Potassium: assistance {found.Reference} cancelled");
                return null;
            });
            return Respond(CeriumResponse(request, error));
        });
    }

    /// <summary>
    /// Where a request is now, from the time since it was made (or since its scheduled time):
    /// awaiting assignment; then, with a provider for the service, assigned and travelling from a
    /// few km away until arrived; without one, pending manual assignment and then a company.
    /// State numbers as AssistanceRequestState: 0 awaiting, 1 manual pending, 2 provider assigned,
    /// 3 company assigned, 4 cancelled, 5 arrived.
    /// </summary>
    private static (int State, JsonNode Provider, JsonNode Company, double Latitude, double Longitude) Progress(AssistanceCase @case, JsonNode data)
    {
        var timing = data["assistance"];
        var assign = (double)timing["assignAfterSeconds"];
        var travel = (double)timing["travelSeconds"];
        var distanceKm = (double)timing["startDistanceKm"];
        var provider = @case.ProviderPersonId == null ? null : data["serviceProviders"].AsArray().FirstOrDefault(p => System.Guid.Parse((string)p["personId"]) == @case.ProviderPersonId);
        var company = @case.CompanyId == null ? null : data["companies"].AsArray().FirstOrDefault(c => System.Guid.Parse((string)c["id"]) == @case.CompanyId);
        var start = @case.ScheduledUtc.HasValue && @case.ScheduledUtc > @case.CreatedUtc ? @case.ScheduledUtc.Value.AddSeconds(-assign) : @case.CreatedUtc;
        var now = @case.CancelledUtc ?? DateTime.UtcNow;
        var elapsed = (now - start).TotalSeconds;
        var state = 0;
        double latitude = @case.Latitude, longitude = @case.Longitude;

        if (provider != null && elapsed >= assign)
        {
            var travelled = Math.Min(1.0, (elapsed - assign) / travel);
            state = travelled >= 1.0 ? 5 : 2;
            // The provider sets out from north-east of the member and comes straight in.
            var offset = distanceKm / 111.0 * (1.0 - travelled);
            latitude = @case.Latitude + offset;
            longitude = @case.Longitude + offset / Math.Max(0.2, Math.Cos(@case.Latitude * Math.PI / 180));
        }
        else if (provider == null && elapsed >= assign)
        {
            state = company != null && elapsed >= 2 * assign ? 3 : 1;
        }

        if (@case.CancelledUtc != null && state != 5)
            state = 4;
        return (state, state == 2 || state == 5 || state == 4 ? provider : null, state == 3 ? company : null, latitude, longitude);
    }

    private static bool IsOpen(AssistanceCase @case, JsonNode data)
    {
        var state = Progress(@case, data).State;
        return state != 4 && state != 5;
    }

    private static List<JsonNode> Matching(JsonNode list, JsonNode service)
    {
        var groupings = ((string)service["groupings"]).Split(',', StringSplitOptions.TrimEntries);
        return list.AsArray().Where(p => p["groupings"].AsArray().Any(g => groupings.Contains((string)g))).ToList();
    }

    private static JsonObject ProviderDto(JsonNode provider, double latitude, double longitude)
    {
        var vehicle = provider["vehicle"];
        return new JsonObject
        {
            ["ContactNumber"] = (string)provider["contactNumber"],
            ["Firstname"] = (string)provider["firstname"],
            ["KnownAs"] = (string)provider["knownAs"],
            ["Location"] = new JsonObject { ["Latitude"] = Math.Round(latitude, 6), ["Longitude"] = Math.Round(longitude, 6) },
            ["LogicalDeviceId"] = (string)provider["logicalDeviceId"],
            ["PersonId"] = (string)provider["personId"],
            ["PhotoUrl"] = (string)provider["photoUrl"],
            ["ServiceProviderVehicle"] = new JsonObject
            {
                ["Color"] = (string)vehicle["color"],
                ["LicensePlate"] = (string)vehicle["licensePlate"],
                ["Make"] = (string)vehicle["make"],
                ["Model"] = (string)vehicle["model"],
                ["Vin"] = (string)vehicle["vin"],
                ["Year"] = (int?)vehicle["year"],
            },
            ["Surname"] = (string)provider["surname"],
        };
    }

    private static JsonObject PolicyDto(JsonNode data, JsonNode policy)
    {
        JsonNode Service(JsonNode id)
        {
            var service = data["serviceDefinitions"].AsArray().First(s => (string)s["id"] == (string)id);
            return new JsonObject
            {
                ["DisplayName"] = (string)service["displayName"],
                ["Groupings"] = (string)service["groupings"],
                ["RequiresDestinationSelection"] = (bool)service["requiresDestinationSelection"],
                ["RequiresVehicleSelection"] = (bool)service["requiresVehicleSelection"],
                ["ServiceDefinitionId"] = (string)service["id"],
            };
        }

        var holder = policy["holder"];
        return new JsonObject
        {
            ["EnabledAccidentAssistServices"] = null,
            ["EnabledRoadsideAssistServices"] = null,
            ["EnabledServices"] = new JsonArray(policy["enabledServices"].AsArray().Select(Service).ToArray()),
            ["IsActive"] = (bool)policy["isActive"],
            ["PolicyHolder"] = new JsonObject
            {
                ["FirstName"] = (string)holder["firstName"],
                ["IdentificationNumber"] = (string)holder["identificationNumber"],
                ["Initials"] = (string)holder["initials"],
                ["LastName"] = (string)holder["lastName"],
                ["MobileNumber"] = (string)holder["mobileNumber"],
                ["Title"] = (string)holder["title"],
            },
            ["PolicyId"] = (string)policy["policyId"],
            ["PolicyNumber"] = (string)policy["policyNumber"],
            ["Vehicles"] = new JsonArray(policy["vehicles"].AsArray().Select(v => (JsonNode)new JsonObject
            {
                ["CoverType"] = (string)v["coverType"],
                ["Description"] = (string)v["description"],
                ["EnabledAccidentAssistServices"] = null,
                ["EnabledRoadsideAssistServices"] = null,
                ["EnabledServiceDefinitionIds"] = v["enabledServices"].DeepClone(),
                ["EnabledServices"] = null,
                ["Key"] = (string)v["key"],
                ["LicensePlateNumber"] = (string)v["licensePlateNumber"],
                ["Vin"] = (string)v["vin"],
            }).ToArray()),
        };
    }

    private static bool VehicleCovers(JsonNode policy, string key, Guid serviceId) =>
        policy["vehicles"].AsArray().Any(v => (string)v["key"] == key && v["enabledServices"].AsArray().Any(s => System.Guid.Parse((string)s) == serviceId));

    private static JsonNode PolicyOf(JsonNode data, CeriumProfile profile) =>
        data["policies"].AsArray().FirstOrDefault(p => (string)p["policyId"] == profile.PolicyId);

    /// <summary>The request of a signed-in member about their own profile; otherwise the refusal to send.</summary>
    private static async Task<(JsonNode, CeriumProfile, IResult)> Member(HttpRequest http, Store store, Tokens tokens)
    {
        var claims = tokens.Bearer(http, Scope);
        if (claims == null)
            return (null, null, Results.Unauthorized());
        var request = await Body(http);
        var profileId = Guid(request, "CeriumProfileId");
        if (profileId != Tokens.SubjectOf(claims))
            return (request, null, Results.StatusCode(403));
        var profile = store.Read(s => s.Profiles.FirstOrDefault(p => p.ProfileId == profileId));
        return profile == null ? (request, null, Results.StatusCode(403)) : (request, profile, null);
    }

    // ---------------------------------------------------------------- diagnostics

    private static void MapDiagnostic(RouteGroupBuilder group, Paths paths, Store store, Tokens tokens)
    {
        group.MapPost("/Diagnostic/LogBatch", async (HttpRequest http) =>
        {
            var claims = tokens.Bearer(http, Scope);
            if (claims == null)
                return Results.Unauthorized();
            var entries = await Body(http) as JsonArray;
            if (entries == null)
                return Results.BadRequest("a JSON array of log entries is expected");
            var context = http.Headers["Context"].ToString();
            var lines = entries.Select(e =>
            {
                var annotations = e["Annotations"] is JsonArray a ? string.Join(", ", a.Select(x => $"{x["Key"]}={x["Value"]}")) : string.Empty;
                var message = ((string)e["Message"] ?? string.Empty).ReplaceLineEndings(" ");
                return $"{e["TimeStamp"]} [{context}] {claims["sub"]} {LogType((int?)e["LogType"])}: {message} {annotations}".TrimEnd();
            }).ToList();
            File.AppendAllLines(Path.Combine(paths.State, "diagnostics.log"), lines);
            var total = store.Write(s => s.ReceivedLogEntries += lines.Count);
            Console.WriteLine($"Potassium: {lines.Count} log entries from {claims["sub"]} ({total} in all, .state/diagnostics.log)");
            return Results.Ok();
        });
    }

    private static string LogType(int? type) => type switch { 1 => "Warning", 2 => "Information", 3 => "Error", 4 => "Exception", _ => "Log" };

    // ---------------------------------------------------------------- service bus

    private static void MapServiceBus(RouteGroupBuilder group, Paths paths, Store store, Tokens tokens, BlobAccounts blobs)
    {
        group.MapPost("/ServiceBus/Send", async (HttpRequest http) =>
        {
            var claims = tokens.Bearer(http, Scope);
            if (claims == null)
                return Results.Unauthorized();
            var message = await Body(http);
            var context = StripEnvironment(http.Headers["Context"].ToString());
            if (context == "CarbonUpload")
                return await CarbonUpload(message, claims, tokens, store, blobs);
            Console.WriteLine($"Potassium: message on the bus for '{context}' from {claims["sub"]}, nobody takes it");
            return Results.NotFound($"no handler for the context '{context}'");
        });

        group.MapPost("/ServiceBus/RelayRequest", async (HttpRequest http) =>
        {
            var claims = tokens.Bearer(http, Scope);
            if (claims == null)
                return Results.Unauthorized();
            var message = await Body(http);
            var context = StripEnvironment(http.Headers["Context"].ToString());
            if (context == "ReleaseAuthorization")
                return ReleaseAuthorization(message, claims, paths, store);
            Console.WriteLine($"Potassium: relay request for '{context}' from {claims["sub"]}, nobody answers it");
            return Results.NotFound($"no service answers the context '{context}'");
        });
    }

    /// <summary>
    /// A workflow's data is up: the container wf-{id} of the named account must hold the data blob
    /// ({id}); then the upload is recorded. A repeat of the same message is answered the same.
    /// </summary>
    private static async Task<IResult> CarbonUpload(JsonNode message, JsonObject claims, Tokens tokens, Store store, BlobAccounts blobs)
    {
        var items = Items(message);
        if (!System.Guid.TryParse(items.GetValueOrDefault("WorkflowInstanceId") as string, out var instanceId))
            return Results.BadRequest("WorkflowInstanceId is missing");
        if (tokens.Verify(items.GetValueOrDefault("AccessToken") as string) == null)
            return Results.Unauthorized();
        var account = blobs.AccountOf(items.GetValueOrDefault("StorageAccountName") as string);
        if (account == null)
            return Results.BadRequest($"no storage account {items.GetValueOrDefault("StorageAccountName")}");
        var container = "wf-" + Json.Id(instanceId);
        var names = await blobs.ListBlobsAsync(account, container);
        if (names == null || !names.Contains(Json.Id(instanceId)))
            return Results.BadRequest($"the workflow's data is not in {account}/{container}");

        string workflowName = null;
        try
        {
            var xml = XDocument.Parse(await blobs.GetBlobTextAsync(account, container, Json.Id(instanceId)));
            workflowName = (string)xml.Root?.Element("WorkflowName");
        }
        catch (Exception)
        {
        }
        store.Write(s =>
        {
            s.Uploads.RemoveAll(u => u.WorkflowInstanceId == instanceId);
            s.Uploads.Add(new UploadReceived
            {
                WorkflowInstanceId = instanceId, StorageAccountName = account, Subject = (string)claims["sub"], Blobs = names, ReceivedUtc = DateTime.UtcNow,
            });
            return 0;
        });
        Console.WriteLine($"Potassium: workflow {workflowName} {instanceId} uploaded by {claims["sub"]}: {names.Count} blob(s) in {account}/{container}");
        return Respond(DictionaryMessage(message, 2000, "Received", new JsonObject()));
    }

    /// <summary>
    /// May the vehicle (input RegistrationNumber) leave the yard? Only a vehicle in stock with no
    /// fees outstanding, and only once: the release is recorded.
    /// </summary>
    private static IResult ReleaseAuthorization(JsonNode message, JsonObject claims, Paths paths, Store store)
    {
        var items = Items(message);
        var registration = Plate(items.GetValueOrDefault("RegistrationNumber") as string);
        var vehicle = paths.ReadData("potassium.json")["stock"].AsArray().FirstOrDefault(v => Plate((string)v["registrationNumber"]) == registration);
        bool allowed;
        string text;
        if (string.IsNullOrEmpty(registration) || vehicle == null)
        {
            allowed = false;
            text = $"No vehicle with registration {items.GetValueOrDefault("RegistrationNumber")} is in stock.";
        }
        else if ((double)vehicle["outstandingFees"] > 0)
        {
            allowed = false;
            text = $"Vehicle may not be released. There are outstanding fees payable of R {((double)vehicle["outstandingFees"]).ToString("0.00", CultureInfo.InvariantCulture)}.";
        }
        else
        {
            var released = store.Write(s =>
            {
                if (s.Releases.ContainsKey(registration))
                    return false;
                s.Releases[registration] = Tokens.SubjectOf(claims);
                return true;
            });
            allowed = released;
            text = released ? $"{vehicle["description"]} ({vehicle["registrationNumber"]}) may be released." : $"{vehicle["registrationNumber"]} has already been released.";
        }
        Console.WriteLine($"Potassium: release of '{registration}' asked by {claims["sub"]}: {(allowed ? "allowed" : "refused")}");
        return Respond(DictionaryMessage(message, 2000, null, new JsonObject { ["IsReleaseAllowed"] = allowed, ["ReleaseMessage"] = text }));
    }

    private static string Plate(string text) => new string((text ?? string.Empty).Where(char.IsLetterOrDigit).Select(char.ToUpperInvariant).ToArray());

    /// <summary>The web-service step sends "{Environment}{Context}" outside Production and Staging.</summary>
    private static string StripEnvironment(string context)
    {
        foreach (var prefix in new[] { "NotSet", "Development", "Testing", "Custom", "EU_UAT_SYRETIA", "Live" })
        {
            if (context.StartsWith(prefix, StringComparison.Ordinal) && context.Length > prefix.Length)
                return context.Substring(prefix.Length);
        }
        return context;
    }

    /// <summary>The items of a DictionaryMessage: strings, numbers and booleans as such, nested messages as JSON.</summary>
    private static Dictionary<string, object> Items(JsonNode message)
    {
        var items = new Dictionary<string, object>();
        foreach (var item in message?["_messageItems"]?.AsArray() ?? new JsonArray())
        {
            var value = item["Value"];
            items[(string)item["Key"]] = value is JsonValue v
                ? (v.TryGetValue<string>(out var s) ? s : v.TryGetValue<bool>(out var b) ? b : (object)v.ToJsonString(Json.Out))
                : value?.ToJsonString(Json.Out);
        }
        return items;
    }

    /// <summary>A reply DictionaryMessage (members in DataContractJsonSerializer's order) to the message.</summary>
    private static JsonObject DictionaryMessage(JsonNode request, int statusCode, string statusMessage, JsonObject values)
    {
        var session = Json.Id(System.Guid.NewGuid());
        return new JsonObject
        {
            ["CorrelationId"] = (string)request?["CorrelationId"] ?? Json.Id(System.Guid.NewGuid()),
            ["MessageId"] = Json.Id(System.Guid.NewGuid()),
            ["MessageName"] = (string)request?["MessageName"],
            ["PartitionKey"] = session,
            ["Route"] = (string)request?["Route"],
            ["SessionId"] = session,
            ["StatusCode"] = statusCode,
            ["StatusMessage"] = statusMessage,
            ["_messageItems"] = new JsonArray(values.Select(p => (JsonNode)new JsonObject { ["Key"] = p.Key, ["Value"] = p.Value?.DeepClone() }).ToArray()),
        };
    }

    // ---------------------------------------------------------------- shared helpers

    private static async Task<JsonNode> Body(HttpRequest http)
    {
        try
        {
            return await JsonNode.ParseAsync(http.Body) ?? new JsonObject();
        }
        catch (Exception)
        {
            return new JsonObject();
        }
    }

    private static IResult Respond(JsonNode body) => Results.Text(body.ToJsonString(Json.Out), "application/json");

    private static string Str(JsonNode node, string key) => node is JsonObject o && o[key] is JsonValue v && v.TryGetValue<string>(out var s) ? s : null;

    private static Guid Guid(JsonNode node, string key) => System.Guid.TryParse(Str(node, key), out var id) ? id : System.Guid.Empty;

    /// <summary>"\/Date(1700000000000+0200)\/" → UTC time; null for none.</summary>
    private static DateTime? DcjsDate(string text)
    {
        if (string.IsNullOrEmpty(text) || !text.StartsWith("/Date(", StringComparison.Ordinal))
            return null;
        var inner = text.Substring(6, text.IndexOf(')') - 6);
        var end = inner.IndexOfAny(new[] { '+', '-' }, 1);
        var milliseconds = long.Parse(end > 0 ? inner.Substring(0, end) : inner, CultureInfo.InvariantCulture);
        return DateTimeOffset.FromUnixTimeMilliseconds(milliseconds).UtcDateTime;
    }

    private static JsonObject MobileResponse(JsonNode request, string error) => new JsonObject
    {
        ["CorrelationId"] = Str(request, "CorrelationId") ?? Json.Id(System.Guid.Empty),
        ["UiAdditionalInformation"] = null,
        ["UiErrorCode"] = error == null ? null : "K-" + (Math.Abs(error.GetHashCode()) % 1000).ToString("D3"),
        ["UiErrorMessage"] = error,
        ["UiHeading"] = error == null ? null : "Sorry",
    };

    private static JsonObject CeriumResponse(JsonNode request, string error) => new JsonObject
    {
        ["CorrelationId"] = Str(request, "CorrelationId") ?? Json.Id(System.Guid.Empty),
        ["IsSuccessful"] = error == null,
        ["UiMessage"] = error,
    };

    private static JsonNode PersonByMobile(Paths paths, string mobile) =>
        string.IsNullOrEmpty(mobile) ? null : paths.ReadData("potassium.json")["persons"].AsArray().FirstOrDefault(p => Json.NormalizeMobile((string)p["mobileNumber"]) == mobile);

    private static JsonNode PersonById(Paths paths, Guid id) =>
        paths.ReadData("potassium.json")["persons"].AsArray().FirstOrDefault(p => System.Guid.Parse((string)p["personId"]) == id);

    private static Guid PersonId(JsonNode person) => System.Guid.Parse((string)person["personId"]);

    private static Account AccountOf(Store store, Guid subject) => store.Read(s => s.Accounts.FirstOrDefault(a => a.Subject == subject && a.Kind == "person"));

    private static JsonObject PersonDto(Store store, JsonNode person)
    {
        var account = AccountOf(store, PersonId(person));
        return new JsonObject
        {
            ["Firstname"] = (string)person["firstname"],
            ["HasUserLogin"] = account != null,
            ["KnownAs"] = (string)person["knownAs"],
            ["PersonId"] = (string)person["personId"],
            ["Surname"] = (string)person["surname"],
            ["Username"] = account?.Username,
        };
    }

    private static void LinkDevice(Store store, JsonNode request, JsonNode person)
    {
        var deviceId = Str(request, "DeviceId");
        if (!string.IsNullOrEmpty(deviceId))
            store.Write(s => s.DeviceLinks[deviceId] = PersonId(person));
    }
}
