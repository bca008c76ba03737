// Stand-in for the Guillotine backend (not served here): Account endpoints (session, login, registration, account, funds).
using System;
using System.Collections.Generic;
using System.Linq;
using Guillotine.Shared.Models;
using Newtonsoft.Json.Linq;

namespace GuillotineApi
{
    public sealed partial class Api
    {
        List<Lookup> StateLookups() => S.States.Select((c, i) => new Lookup(c.Long, c.Short) { LookupID = i + 1, Description = c.Long }).ToList();

        List<Lookup> CountryLookups() => S.Countries.Select((c, i) => new Lookup(c.Long, c.Short) { LookupID = i + 1, Description = c.Long }).ToList();

        Session EnsureSession(string id)
        {
            var session = S.SessionById(id);
            if (session == null)
            {
                session = new Session { Id = string.IsNullOrWhiteSpace(id) ? Guid.NewGuid().ToString("N") : id };
                S.Sessions.Add(session);
            }
            return session;
        }

        // The team shown for the user's last viewed league, else the user's first team.
        Team LaunchTeam(User user)
        {
            var teams = S.TeamsOf(user).Where(CurrentSeason).ToList();
            return teams.FirstOrDefault(t => t.LeagueId == user.LastViewedLeagueId) ?? teams.FirstOrDefault(t => !t.Chopped) ?? teams.FirstOrDefault();
        }

        SessVars SessVarsFor(Session session)
        {
            var user = S.UserById(session.UserId);
            var vars = new SessVars { SessionID = session.Id, NFLWeek = S.NflWeek, ImpersonatingUser = "", DbID = "" };
            if (user != null)
            {
                vars.IsLoggedIn = true;
                vars.SiteUserID = user.Id;
                vars.UserEmailAddress = user.Email;
                vars.UserNickname = user.DisplayName;
                var team = LaunchTeam(user);
                if (team != null)
                {
                    vars.LeagueID = team.LeagueId;
                    vars.TeamID = team.Id;
                    vars.TeamName = team.Name;
                }
            }
            return vars;
        }

        // An unknown session id gets a new anonymous session; the app keeps the id it is given.
        [Endpoint("Account/GetSessVars", DataKind.Object)]
        ResponseModel GetSessVars(Req r)
        {
            var id = r.Str("sessionID");
            var session = S.SessionById(id);
            if (session == null)
            {
                session = new Session { Id = Guid.NewGuid().ToString("N") };
                S.Sessions.Add(session);
            }
            return Ok(SessVarsFor(session));
        }

        [Endpoint("Account/Login", DataKind.Object)]
        ResponseModel Login(Req r)
        {
            var user = S.UserByEmail(r.Str("email"));
            if (user == null || user.Password != r.Str("password"))
                return Fail("The email address or password is incorrect.", new JObject());
            if (user.Closed)
                return Fail("This account has been closed.", new JObject());
            var session = EnsureSession(r.Str("sessionID"));
            session.UserId = user.Id;
            return Ok(SessVarsFor(session), "Login successful");
        }

        [Endpoint("Account/Logout")]
        ResponseModel Logout(Req r)
        {
            var session = S.SessionById(r.Str("sessionID"));
            if (session == null || session.UserId == 0)
                return Fail("Not logged in.");
            session.UserId = 0;
            return Ok(null, "Logged out");
        }

        [Endpoint("Account/ForgotPassword")]
        ResponseModel ForgotPassword(Req r)
        {
            var email = r.Str("email").Trim();
            if (email.Length == 0)
                return Fail("Please enter your email address.");
            var user = S.UserByEmail(email);
            if (user == null || user.Closed)
                return Fail("We could not find an account with that email address.");
            S.Emails.Add(new OutboundEmail { To = user.Email, Subject = "Reset your password" });
            return Ok(null, "A link to reset your password has been sent to " + user.Email + ".");
        }

        [Endpoint("Account/GetRegistrationViewModel", DataKind.Object)]
        ResponseModel GetRegistrationViewModel(Req r)
        {
            return Ok(new RegistrationViewModel { States = StateLookups(), Countries = CountryLookups() });
        }

        string ValidateProfile(Req r, User self)
        {
            var email = r.Str("email").Trim();
            if (email.Length == 0 || !email.Contains("@") || !email.Contains("."))
                return "Please enter a valid email address.";
            var other = S.UserByEmail(email);
            if (other != null && other != self)
                return "An account with this email address already exists.";
            if (r.Str("firstName").Trim().Length == 0 || r.Str("lastName").Trim().Length == 0)
                return "Please enter your first and last name.";
            var name = r.Str("username").Trim();
            if (r.Has("username") && name.Length > 0 && S.Users.Any(u => u != self && string.Equals(u.DisplayName, name, StringComparison.OrdinalIgnoreCase)))
                return "That username is taken.";
            return null;
        }

        void StoreProfile(Req r, User user)
        {
            user.Email = r.Str("email").Trim();
            user.FirstName = r.Str("firstName").Trim();
            user.LastName = r.Str("lastName").Trim();
            if (r.Str("username").Trim().Length > 0)
                user.DisplayName = r.Str("username").Trim();
            user.Address1 = r.Str("address1");
            user.Address2 = r.Str("address2");
            user.City = r.Str("city");
            user.StateCode = r.Str("stateCode", user.StateCode);
            user.Zip = r.Str("zipcode", r.Str("zip"));
            user.Phone = r.Str("phoneNumber");
            user.CountryCode = r.Str("countryCode", user.CountryCode);
        }

        [Endpoint("Account/RegisterUser")]
        ResponseModel RegisterUser(Req r)
        {
            var error = ValidateProfile(r, null);
            if (error == null && r.Str("password").Length < 6)
                error = "The password must be at least 6 characters.";
            if (error != null)
                return Fail(error);
            var user = new User { Id = S.NewId(), Password = r.Str("password"), Created = DateTime.Now };
            StoreProfile(r, user);
            if (user.DisplayName.Length == 0)
                user.DisplayName = user.FirstName;
            S.Users.Add(user);
            EnsureSession(r.Str("sessionID")).UserId = user.Id;
            return Ok(user.Id, "Registration successful");
        }

        [Endpoint("Account/GetUserRegistrationEvent", DataKind.Object)]
        ResponseModel GetUserRegistrationEvent(Req r)
        {
            var user = S.UserById(r.Int("SiteUserId"));
            if (user == null)
                return Fail("Unknown user.", new UserRegistrationEvent());
            return Ok(new UserRegistrationEvent
            {
                SiteUserID = user.Id, CreationDate = user.Created, Email = user.Email, FirstName = user.FirstName, LastName = user.LastName,
                Dob = user.Dob, City = user.City, Gender = "", EmailSubscribe = "Y", PushSubscribe = "Y", Country = user.CountryCode, Phone = user.Phone
            });
        }

        [Endpoint("Account/GetUsersLeagueToViewOnLaunch", DataKind.Object)]
        ResponseModel GetUsersLeagueToViewOnLaunch(Req r)
        {
            var user = UserOf(r);
            var launch = new LaunchLeague { LTUID = "", LeagueName = "" };
            if (user == null)
                return Fail("Not logged in.", launch);
            launch.LastReadActivityFeedEventID = user.LastReadActivityFeedEventId;
            var team = LaunchTeam(user);
            if (team != null)
            {
                var league = S.LeagueOf(team);
                launch.LeagueFound = true;
                launch.LeagueID = league.Id;
                launch.TeamID = team.Id;
                launch.LTUID = team.Ltuid;
                launch.LeagueName = league.Name;
                launch.DraftComplete = league.DraftComplete;
            }
            return Ok(launch);
        }

        [Endpoint("Account/SetUsersLastViewedLeague")]
        ResponseModel SetUsersLastViewedLeague(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.");
            int leagueId = r.Int("LeagueID");
            if (!S.TeamsOf(user).Any(t => t.LeagueId == leagueId))
                return Fail("You have no team in that league.");
            user.LastViewedLeagueId = leagueId;
            return Ok(null);
        }

        [Endpoint("Account/SetLastReadActivityFeedEventID")]
        ResponseModel SetLastReadActivityFeedEventID(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.");
            user.LastReadActivityFeedEventId = Math.Max(user.LastReadActivityFeedEventId, r.Int("ActivityFeedEventID"));
            return Ok(null);
        }

        // Only the team's pending actions the app can act on. Type 1, the only one the app shows (a card that leads to
        // the draft room): its league's draft is under way. Then a trade offer waiting (2), an empty starting slot (3).
        [Endpoint("Account/GetLeagueActionNotificationsForUser", DataKind.Array)]
        ResponseModel GetLeagueActionNotificationsForUser(Req r)
        {
            var team = TeamOf(r);
            var user = UserOf(r);
            var list = new List<ActionNotification>();
            if (team == null || user == null || team.OwnerId != user.Id)
                return Fail("Unknown team.", list);
            var league = S.LeagueOf(team);
            if (league.Draft.State == DraftStateCode.InProgress || league.Draft.State == DraftStateCode.Paused)
                list.Add(new ActionNotification { ActionNotificationID = league.Id, ActionNotificationTypeCode = 1, LTUID = team.Ltuid, NotificationTitle = "Draft room open", NotificationText = "The draft of " + league.Name + " is under way" + (S.OnClockTeam(league) == team ? ": you are on the clock." : ".") });
            foreach (var trade in S.Trades.Where(t => t.OtherTeamId == team.Id && t.Status == TradeStatus.Pending))
                list.Add(new ActionNotification { ActionNotificationID = trade.Id, ActionNotificationTypeCode = 2, LTUID = team.Ltuid, NotificationTitle = "Trade offer", NotificationText = (S.TeamById(trade.OfferingTeamId)?.Name ?? "A team") + " sent you a trade offer." });
            if (league.DraftComplete && !team.Chopped)
            {
                int open = S.OpenStarterSlots(league, team).Count;
                if (open > 0)
                    list.Add(new ActionNotification { ActionNotificationID = team.Id, ActionNotificationTypeCode = 3, LTUID = team.Ltuid, NotificationTitle = "Lineup", NotificationText = open + " starting slot(s) are empty." });
            }
            return Ok(list);
        }

        [Endpoint("Account/WriteToAppErrorLog")]
        ResponseModel WriteToAppErrorLog(Req r)
        {
            S.ErrorLog.Add(new ErrorLogEntry { Date = DateTime.Now, Screen = r.Str("screen"), Method = r.Str("method"), ApiCall = r.Str("apiCall"), Payload = r.Str("payload"), ExceptionMessage = r.Str("exceptionMessage") });
            return Ok(S.ErrorLog.Count);
        }

        [Endpoint("Account/GetGuillotineApplicationSettingsViewModel", DataKind.Object)]
        ResponseModel GetGuillotineApplicationSettingsViewModel(Req r)
        {
            return Ok(new GuillotineApplicationSettingsViewModel
            {
                XamarinAppVersion = S.AppVersion,
                BannerAdsImagesFolder = WebSiteUrl + "images/BannerAds/",
                PlayerHeadshotsFolder = WebSiteUrl + "images/Players/",
                TeamLogosFolder = LogosFolderUrl
            });
        }

        // ---- my account ----

        [Endpoint("Account/GetMyAccountVM", DataKind.Object)]
        ResponseModel GetMyAccountVM(Req r)
        {
            var user = UserOf(r);
            var vm = new MyAccountVM { States = StateLookups(), Countries = CountryLookups() };
            if (user == null)
                return Fail("Not logged in.", vm);
            var teams = S.TeamsOf(user).ToList();
            vm.FirstName = user.FirstName;
            vm.LastName = user.LastName;
            vm.EmailAddress = user.Email;
            vm.DisplayName = user.DisplayName;
            vm.Address1 = user.Address1;
            vm.Address2 = user.Address2;
            vm.City = user.City;
            vm.State = user.StateCode;
            vm.Country = user.CountryCode;
            vm.ZIP = user.Zip;
            vm.PhoneNumber = user.Phone;
            vm.UserInitials = user.Initials;
            vm.ActiveLeagues = teams.Count(t => !t.Chopped);
            vm.Eliminations = teams.Count(t => t.Chopped);
            vm.Survivals = teams.Sum(t => t.WeekPoints.Count(w => !t.Chopped || w.Key < t.ChoppedWeek));
            return Ok(vm);
        }

        [Endpoint("Account/UpdateMyAccount")]
        ResponseModel UpdateMyAccount(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.");
            var error = ValidateProfile(r, user);
            if (error != null)
                return Fail(error);
            StoreProfile(r, user);
            if (r.Str("password").Length > 0)
                user.Password = r.Str("password");
            return Ok(null, "Your account has been updated.");
        }

        [Endpoint("Account/CreateChangeEmailAddressRequest")]
        ResponseModel CreateChangeEmailAddressRequest(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.");
            user.PendingEmailChange = Guid.NewGuid().ToString("N");
            S.Emails.Add(new OutboundEmail { To = user.Email, Subject = "Change your email address" });
            return Ok(null, "We sent an email to " + user.Email + " with a link to change your email address.");
        }

        [Endpoint("Account/CloseYourAccount")]
        ResponseModel CloseYourAccount(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.");
            user.Closed = true;
            return Ok(null, "Your account has been closed.");
        }

        [Endpoint("Account/DeactivateYourAccount")]
        ResponseModel DeactivateYourAccount(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.");
            user.DeactivatedMonths = r.Int("durationInMonths");
            return Ok(null, "Your account has been deactivated for " + user.DeactivatedMonths + " month(s).");
        }

        // The outside identity/location verifier is not reachable: a user is verified only if the state says so.
        [Endpoint("Account/UserVerification", DataKind.Object)]
        ResponseModel UserVerification(Req r)
        {
            var user = UserOf(r) ?? S.UserById(r.Int("siteUserID"));
            var vm = new TSEVOUserVerification { States = StateLookups(), Countries = CountryLookups() };
            if (user == null)
                return Fail("Not logged in.", vm);
            vm.Verified = user.Verified;
            vm.UserInfo = new TSEVOUserDetails
            {
                FirstName = user.FirstName, LastName = user.LastName, AddressLine1 = user.Address1, AddressLine2 = user.Address2, City = user.City,
                StateCode = user.StateCode, CountryCode = user.CountryCode, PostalCode = user.Zip, PhoneNumber = user.Phone, DateOfBirth = user.Dob
            };
            return Ok(vm, user.Verified ? "Verified" : "Your identity and location could not be verified.", user.Verified ? 1 : 0);
        }

        [Endpoint("Account/UpdateUserDetails")]
        ResponseModel UpdateUserDetails(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.");
            if (r.Str("firstName").Trim().Length == 0 || r.Str("lastName").Trim().Length == 0)
                return Fail("Please enter your first and last name.");
            user.FirstName = r.Str("firstName").Trim();
            user.LastName = r.Str("lastName").Trim();
            user.City = r.Str("city");
            user.StateCode = r.Str("state", user.StateCode);
            user.CountryCode = r.Str("country", user.CountryCode);
            user.Address1 = r.Str("addressLine1");
            user.Address2 = r.Str("addressLine2");
            user.Zip = r.Str("zip");
            user.Dob = r.Str("dob");
            user.Phone = r.Str("phoneNumber");
            // The details are stored; whether they verify the user is the outside verifier's answer (UserVerification).
            return Ok(null, "Your details were saved.");
        }

        // ---- funds ----

        [Endpoint("Account/GetAddFundsViewModel", DataKind.Object)]
        ResponseModel GetAddFundsViewModel(Req r)
        {
            var user = UserOf(r);
            var vm = new AddFundsViewModel
            {
                States = StateLookups(),
                Countries = CountryLookups(),
                CreditCards = new List<Lookup> { new Lookup(1, "Visa"), new Lookup(2, "MasterCard"), new Lookup(3, "American Express"), new Lookup(4, "Discover") },
                CreditCardExpiryMonths = Enumerable.Range(1, 12).Select(m => new Lookup(m, m.ToString("00"))).ToList(),
                CardType = "", CardNumber = "", CardExpiryMonth = "", CardExpiryYear = ""
            };
            if (user == null)
                return Fail("Not logged in.", vm);
            vm.UserAccountBalance = S.Balance(user);
            if (user.Card != null)
            {
                vm.CCInfoFound = true;
                vm.CardType = user.Card.Type;
                vm.CardNumber = user.Card.Masked;
                vm.CardExpiryMonth = user.Card.ExpiryMonth;
                vm.CardExpiryYear = user.Card.ExpiryYear;
            }
            return Ok(vm);
        }

        // The card processor is outside: every deposit is declined and the balance stays as it is.
        [Endpoint("Account/AddFunds", DataKind.Number)]
        ResponseModel AddFunds(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.", 0);
            decimal amount = r.Dec("depositAmount");
            if (amount <= 0)
                return Fail("Please enter a deposit amount.", S.Balance(user));
            return Fail("Your deposit of " + Money(amount) + " failed: the card was declined by the payment processor.", S.Balance(user), 2);
        }

        [Endpoint("Account/GetUserAccountBalance", DataKind.Number)]
        ResponseModel GetUserAccountBalance(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.", 0m);
            return Ok(S.Balance(user));
        }

        [Endpoint("Account/GetPaymentMethodsVM", DataKind.Object)]
        ResponseModel GetPaymentMethodsVM(Req r)
        {
            var user = UserOf(r);
            var vm = new PaymentMethodsVM { CreditCardTypeLabel = "", CreditCardNumberLabel = "", CreditCardExpiryDateLabel = "" };
            if (user == null)
                return Fail("Not logged in.", vm);
            if (user.Card != null)
            {
                vm.SavedCreditCard = true;
                vm.CreditCardTypeLabel = user.Card.Type;
                vm.CreditCardNumberLabel = user.Card.Masked;
                vm.CreditCardExpiryDateLabel = user.Card.ExpiryMonth + "/" + user.Card.ExpiryYear;
            }
            return Ok(vm);
        }

        // Saving a card stores it (masked use only); it does not make any payment.
        [Endpoint("Account/AddPaymentMethod", DataKind.Object)]
        ResponseModel AddPaymentMethod(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.", new PaymentMethodsActionResult { Message = "Not logged in." });
            var number = new string(r.Str("newPaymentMethodCardNumber").Where(char.IsDigit).ToArray());
            string error = null;
            if (number.Length < 13 || number.Length > 19)
                error = "Please enter a valid card number.";
            else if (r.Str("newPaymentMethodCardType").Trim().Length == 0)
                error = "Please choose the card type.";
            else if (r.Int("newPaymentMethodCardExpiryMonth") < 1 || r.Int("newPaymentMethodCardExpiryMonth") > 12 || r.Str("newPaymentMethodCardExpiryYear").Trim().Length == 0)
                error = "Please enter the card's expiry date.";
            if (error != null)
                return Fail(error, new PaymentMethodsActionResult { Message = error });
            user.Card = new SavedCard
            {
                FirstName = r.Str("newPaymentMethodFirstName"), LastName = r.Str("newPaymentMethodLastName"), Type = r.Str("newPaymentMethodCardType"), Number = number,
                ExpiryMonth = r.Int("newPaymentMethodCardExpiryMonth").ToString("00"), ExpiryYear = r.Str("newPaymentMethodCardExpiryYear").Trim(),
                Address1 = r.Str("newPaymentMethodBillingAddress1"), City = r.Str("newPaymentMethodBillingCity"), State = r.Str("newPaymentMethodBillingState"),
                Zip = r.Str("newPaymentMethodBillingZip"), Country = r.Str("newPaymentMethodBillingCountry")
            };
            return Ok(new PaymentMethodsActionResult { Message = "Your payment method was saved." }, "Your payment method was saved.");
        }

        [Endpoint("Account/DeleteSavedPaymentMethod")]
        ResponseModel DeleteSavedPaymentMethod(Req r)
        {
            var user = UserOf(r);
            if (user == null)
                return Fail("Not logged in.");
            if (user.Card == null)
                return Fail("There is no saved payment method.");
            user.Card = null;
            return Ok(null, "Your saved payment method was deleted.");
        }

        // No endpoint creates withdrawals; the seed may list some in the ledger (negative entries marked "Withdrawal").
        [Endpoint("Account/GetWithdrawalRequest", DataKind.Object)]
        ResponseModel GetWithdrawalRequest(Req r)
        {
            var user = UserOf(r);
            var entry = user == null ? null : S.Ledger.FirstOrDefault(e => e.Id == r.Int("withdrawalRequestAccountTranID") && e.UserId == user.Id);
            if (entry == null)
                return Fail("Withdrawal request not found.", new JObject());
            return Ok(Withdrawal(user, entry));
        }

        [Endpoint("Account/ResendWithdrawalRequestConfirmationEmail")]
        ResponseModel ResendWithdrawalRequestConfirmationEmail(Req r)
        {
            var user = UserOf(r);
            var entry = user == null ? null : S.Ledger.FirstOrDefault(e => e.Id == r.Int("withdrawalRequestAccountTranID") && e.UserId == user.Id);
            if (entry == null)
                return Fail("Withdrawal request not found.");
            S.Emails.Add(new OutboundEmail { To = user.Email, Subject = "Confirm your withdrawal request" });
            return Ok(null, "The confirmation email was sent again to " + user.Email + ".");
        }

        WithdrawalRequest Withdrawal(User user, LedgerEntry e)
        {
            return new WithdrawalRequest
            {
                AccountTranID = e.Id, SiteUserID = user.Id, SiteUserEmailAddress = user.Email, StatusID = 1, TransactionCreationDate = e.Date,
                Amount = -e.Amount, WithdrawalType = 1, WithdrawalRequestAddedDate = e.Date,
                WithdrawalModalText = "Check your email to confirm this withdrawal."
            };
        }

        // ---- team logo ----

        [Endpoint("Account/UploadTeamLogo", DataKind.Text)]
        ResponseModel UploadTeamLogo(Req r)
        {
            var file = r.Files.FirstOrDefault();
            if (file == null || file.Bytes.Length == 0)
                return Fail("No file was uploaded.", "");
            var ext = System.IO.Path.GetExtension(file.FileName ?? "").ToLowerInvariant();
            if (ext != ".png" && ext != ".jpg" && ext != ".jpeg" && ext != ".gif")
                return Fail("Only PNG, JPG or GIF images can be used as a logo.", "");
            var name = Guid.NewGuid().ToString("N") + ext;
            S.Logos[name] = file.Bytes;
            return Ok(name, "Logo uploaded");
        }

        [Endpoint("Account/SetTeamLogoPictureFilename")]
        ResponseModel SetTeamLogoPictureFilename(Req r)
        {
            var team = TeamOf(r);
            var user = UserOf(r);
            if (team == null || user == null || team.OwnerId != user.Id)
                return Fail("You do not own this team.");
            var name = r.Str("teamLogoFilename");
            if (!S.Logos.ContainsKey(name))
                return Fail("That logo was not uploaded.");
            team.Logo = name;
            return Ok(null, "Team logo updated");
        }

        // ---- rankings (two calls on one endpoint: an empty body asks for the publish status) ----

        [Endpoint("Account/GetValmetecRanks")]
        ResponseModel GetValmetecRanks(Req r)
        {
            var positions = new[] { "QB", "RB", "WR", "TE" };
            if (r.IsEmpty)
                return Ok(positions.Select(p => new ValmetecRanksPublishVM { Position = p, PublishStatus = S.UnpublishedRankPositions.Contains(p) ? 1 : 2 }).ToList());
            var position = r.Str("position", "");
            var players = S.Players.Where(p => position.Length == 0 || !positions.Contains(position) || p.Pos == position).OrderByDescending(p => p.Proj).ToList();
            var vm = new ValmetecRanksVM
            {
                LogosFolderUrl = LogosFolderUrl,
                Rankings = players.Select((p, i) => new ValmetecRankedPlayer
                {
                    PlayerID = p.Id, Ranking = i + 1, FirstInitialAndLastName = p.First.Substring(0, 1) + ". " + p.Last, NFLTeamAndPositionLabel = p.Team + " - " + p.Pos,
                    HeadshotImageUrl = "", InjuryStatus = p.Injury ?? "", RecentNews = RecentNews(p), NextOpponent = p.Opp, ValmetecRating = (100 - i).ToString(),
                    ProjectedFantasyPoints = p.Proj, Notes = S.News.FirstOrDefault(n => n.PlayerId == p.Id)?.Insight ?? ""
                }).ToList()
            };
            return Ok(vm);
        }
    }
}
