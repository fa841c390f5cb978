/*
 * End-to-end test that runs the web site's start script and talks to it over HTTP on local port
 * 8080. It polls until the site answers, then sends eight simultaneous requests for one controller
 * method and expects the same JSON from each. It also checks that a path with no controller
 * segment returns a server error carrying the factory's null-name message. The Get helper returns
 * the status and body for error responses as well as successes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace Miletor.Sticker.Test
{
    public class SiteTest
    {
        [Fact]
        public void NginxAndMonoServeControllerMethods()
        {
            string start = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../MiletorStickerWeb/start.sh");
            // setsid gives the script its own process group, whose id is this PID, so the finally
            // block can stop every process the script started.
            Process site = Process.Start(new ProcessStartInfo("setsid", start) { UseShellExecute = false });
            try
            {
                string body = null;
                HttpStatusCode status = 0;
                // Up to 120 tries 500 ms apart, about 60 s. It keeps going while nothing has
                // answered (status 0) or the answer is 502.
                for (int i = 0; i < 120 && (status == 0 || status == HttpStatusCode.BadGateway); i++)
                {
                    Thread.Sleep(500);
                    try
                    {
                        // A refused connection arrives as a WebException with no response; Get
                        // lets it through and this empty catch ignores it.
                        status = Get("/", out body);
                    }
                    catch (WebException)
                    {
                    }
                }
                // The root path names no controller, so the site must answer 404.
                Assert.Equal(HttpStatusCode.NotFound, status);

                // The first requests come together, while the controllers are still being found.
                string[] bodies = new string[8];
                HttpStatusCode[] statuses = new HttpStatusCode[8];
                Thread[] threads = new Thread[8];
                for (int i = 0; i < 8; i++)
                {
                    // Each thread gets its own copy of i, so it writes its own array slot instead
                    // of sharing the changing loop variable.
                    int n = i;
                    threads[n] = new Thread(() => statuses[n] = Get("/User/GetUserInfo.do", out bodies[n]));
                    threads[n].Start();
                }
                foreach (Thread thread in threads)
                {
                    thread.Join();
                }
                Assert.All(statuses, s => Assert.Equal(HttpStatusCode.OK, s));
                Assert.All(bodies, b => Assert.Equal("{\"ID\":1,\"Name\":\"喜羊羊\",\"Age\":31,\"Address\":\"北京\"}", b));

                Assert.Equal(HttpStatusCode.InternalServerError, Get("/GetUserInfo.do", out body));
                Assert.Contains("controllerName or methodName is null", body);
            }
            finally
            {
                // The argument "-- -PID" makes kill signal the whole process group rather than
                // only the script.
                Process.Start("kill", "-- -" + site.Id).WaitForExit();
                site.WaitForExit();
            }
        }

        private static HttpStatusCode Get(string path, out string body)
        {
            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)WebRequest.Create("http://127.0.0.1:8080" + path).GetResponse();
            }
            catch (WebException e) when (e.Response != null)
            {
                // Error statuses such as 404 or 500 come as a WebException with the response
                // attached. Using that response lets callers read the error body, while failures
                // with no response still propagate.
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                // The body is decoded as UTF-8 so the Chinese text in the expected JSON compares
                // equal.
                body = reader.ReadToEnd();
                return response.StatusCode;
            }
        }
    }
}
