using System;
using System.Configuration;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using sellaRel.nSecurity;
using sellaRel.nSite;
using sellaRel.nSite.nStyle;
using Xunit;

namespace sellaRel.Tests
{
    // The staff console, style and sign-in web-service calls, answered by the SOAP services stand-in.
    public class WebServicesTests : IClassFixture<WebServicesTests.StandIn>
    {
        [Fact]
        public void StaffListsAndStylesAreEmptyWhenNothingIsOnRecord()
        {
            Assert.Null(whConsole.School.SchoolsGet(Host.UserId));
            Assert.Null(whConsole.RoleData.UserRolesGet(Host.SchoolId, Host.UserId));
            Assert.Null(cStyleSheet.StyleSheetsApiGet(Host.SchoolId));
            Assert.Null(cStyleTemplateData.StyleTemplateDataApiGet(Host.SchoolId, 1));
        }

        [Fact]
        public void StaffAndPartnerSignInsAreRefused()
        {
            var staff = Authentication.AuthenticateUser(Host.SchoolId, "pdwh.staff", "s3cret", "127.0.0.1", "web1", "WebApp");
            Assert.Equal(Authentication.AuthenticationResultEnum.CantFindUser, staff.AuthenticationResult);

            var partner = ExternalAuth.ExternalAuthDetailGet(Host.SchoolId, cEnum.IntgVendor.V5_PCR);
            Assert.Equal(Authentication.AuthenticationResultEnum.IncorrectPassword, partner.ExternalAuthValidate("parent1", "s3cret"));
        }

        // In a domain without an entry assembly (the test runner's), Mono reads applicationSettings from
        // System.dll's config and, once a SOAP client has started System.Web, every section from
        // System.Web.dll.config in the base folder (system.data's providers there twice, so they are
        // loaded before). The fixture hands App.config to both, as an exe's own config would be, then
        // starts the stand-in (built beside the tests) on the services' port unless it answers already.
        public sealed class StandIn : IDisposable
        {
            private readonly Process process;
            private readonly int port;

            public StandIn()
            {
                DbProviderFactories.GetFactoryClasses();
                File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "System.Web.dll.config"), true);
                var settings = (ApplicationSettingsBase)Type.GetType("My.Settings, sellaRel").GetProperty("Default").GetValue(null);
                foreach (SettingElement setting in ((ClientSettingsSection)ConfigurationManager.GetSection("applicationSettings/My.Settings")).Settings)
                {
                    settings[setting.Name] = setting.Value.ValueXml.InnerText;
                }
                port = new Uri((string)settings["sellaRel_calrelio_Service"]).Port;
                if (Answers())
                {
                    return;
                }
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SoapServices.StandIn.exe");
                process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + port) { UseShellExecute = false });
                for (int i = 0; i < 100 && !Answers(); i++)
                {
                    Thread.Sleep(100);
                }
            }

            private bool Answers()
            {
                try
                {
                    using (new TcpClient("localhost", port))
                    {
                        return true;
                    }
                }
                catch (SocketException)
                {
                    return false;
                }
            }

            public void Dispose()
            {
                if (process != null)
                {
                    process.Kill();
                    process.Dispose();
                }
            }
        }
    }
}
