/*
 * Runs the query engine against a loopback HTTP server. A scripted processor fills the query's
 * picture and detail queues, and a recording form collects what the query reports back, so the
 * tests can check the query's state, periods, workers and saved pictures. The last two tests cover
 * Util's module names and downloads and CarList's text export. The tests change static settings
 * and the shared proxy, so they run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using RalsaRen.Common;
using Xunit;

// The parts share static settings (AppSettings, the connection, the proxy): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalsaRen.Tests
{
    public class QueryEngineTests
    {
        /// <summary>
        /// Listens on loopback and hands each request to answer on its own thread.
        /// </summary>
        private static HttpListener Serve(out string baseUrl, WaitCallback answer)
        {
            // Next's upper bound is exclusive, so the port lies in 20000–39999. The base URL ends
            // in a slash because HttpListener prefixes must end in one.
            int port = new Random().Next(20000, 40000);
            baseUrl = string.Format("http://localhost:{0}/", port);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            // This accept loop runs on a pool thread and hands each context to answer on another
            // pool thread. A slow answer therefore never holds up the next request, and the
            // restart test relies on that to see downloads overlap.
            ThreadPool.QueueUserWorkItem(delegate
            {
                while (listener.IsListening)
                {
                    HttpListenerContext c;
                    // GetContext throws once the listener is closed, and returning here ends the
                    // loop.
                    try { c = listener.GetContext(); } catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(answer, c);
                }
            });
            return listener;
        }

        /// <summary>
        /// Serves one picture and answers 404 for anything else.
        /// </summary>
        private static HttpListener ServePicture(out string baseUrl)
        {
            return Serve(out baseUrl, delegate(object o)
            {
                HttpListenerContext c = (HttpListenerContext)o;
                // A three-byte body, which the download test reads back as the saved file's
                // length.
                byte[] body = new byte[] { 71, 73, 70 };
                // Only the exact path answers 200. The body is still written on a 404.
                c.Response.StatusCode = c.Request.Url.AbsolutePath == "/pic/car.gif" ? 200 : 404;
                c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            });
        }

        /// <summary>
        /// Records the alerts, the photo path per car ID, the car IDs that got a detail, and the
        /// first-time flag. Each collection is locked because the query's workers call in from
        /// their own threads.
        /// </summary>
        private class Form : IForm
        {
            public List<int> Alerts = new List<int>();
            public Dictionary<string, string> Photos = new Dictionary<string, string>();
            public List<string> Details = new List<string>();
            public bool FirstTimeSeen;
            public void AddCar(CarList cl, bool checkAdded)
            {
                // Rewrites each item's ID in place to "db" + ID. The test expects photos and
                // details under these rewritten IDs, so the query has to map the IDs the processor
                // queued ("1", "2") to them.
                foreach (CarListItem cli in cl) cli.CarListItemID = "db" + cli.CarListItemID;
            }
            public void AddPhoto(string carID, string photoPath) { lock (Photos) Photos[carID] = photoPath; }
            public void AddDetail(string carID, CarDetail cd) { lock (Details) Details.Add(carID); }
            public void SetStatus(string status) { }
            public List<string> GetCarIDList(int queryID) { return new List<string>(); }
            public void SetState(int queryGroupID, int queryID, QueryState state) { }
            /// <summary>
            /// Keeps the flag the query passes, so the test can see whether the first run was
            /// reported as such.
            /// </summary>
            public bool UpdateQueryNumberOfVehicles(int queryID, bool isFirstTime) { FirstTimeSeen = isFirstTime; return true; }
            public void ShowQueryAlert(Query q, int result) { lock (Alerts) Alerts.Add(result); }
            public void UpdateQueryPriority(int queryID, QueryPriority priority) { }
            public void UpdateQueryGroupPriority(int queryGroupID, QueryPriority priority) { }
            public void SetFocusOnQuery(int queryID, bool setVehicleAsRead) { }
            public string GetSelectedCountryCode() { return "DE"; }
        }

        /// <summary>
        /// First run finds the cars, each with a picture; every later run reports LaterStatus.
        /// </summary>
        private class Processor : IProcessor
        {
            /// <summary>
            /// Incremented with Interlocked because GetList can be entered from more than one
            /// thread.
            /// </summary>
            public int Runs;
            public int Cars = 2;
            public int LaterStatus = (int)ProcessorStatus.NoResults;
            public string PictureUrl;
            public string BaseURL { get { return null; } set { } }
            public CarDetail GetDetail(string url, string originalID) { return new CarDetail(); }
            public int Test(string url) { return 0; }
            public void GetList(object param)
            {
                Query q = (Query)param;
                // Only the first call lists cars. Every later run ends at once with LaterStatus.
                if (Interlocked.Increment(ref Runs) > 1)
                {
                    q.Done(LaterStatus);
                    return;
                }
                CarList cl = new CarList();
                // Counts down, so with Cars = 2 the list holds "2" then "1". Each car queues a
                // picture with the original ID "o" + i.
                for (int i = Cars; i >= 1; i--)
                {
                    CarListItem cli = new CarListItem();
                    cli.CarListItemID = i.ToString();
                    cl.Add(cli);
                    q.PictureQueue.Push(new QueueItem(PictureUrl, cli.CarListItemID, "o" + i));
                }
                q.AddCar(cl);
                // The unmapped ID is taken first and must not end the detail worker.
                q.DetailQueue.Push(new QueueItem(PictureUrl, "2", "o2"));
                // "9" is pushed last yet taken first, so the detail queue hands items out in
                // reverse order. Only "2", mapped to "db2", should reach the form.
                q.DetailQueue.Push(new QueueItem(PictureUrl, "9", "o9"));
                // The count passed here (2) is what the test reads back as TotalItems.
                q.Done(cl.Count);
            }
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times, 100 ms apart (about 10 s), then asserts once more so that a
            // timeout fails the test.
            for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition());
        }

        [Fact]
        public void QueryRunsProcessorReportsToFormAndFollowsPriority()
        {
            string baseUrl;
            HttpListener listener = ServePicture(out baseUrl);
            try
            {
                // In seconds: the High period is long enough that a later run only comes from the
                // switch to VeryHigh.
                AppSettings.QueryHighPriority = 600;
                AppSettings.QueryVeryHighPriority = 1;
                AppSettings.ProcessDetails = true;
                Processor processor = new Processor();
                processor.PictureUrl = baseUrl + "pic/car.gif";
                Form form = new Form();
                Query q = new Query(baseUrl, processor);
                q.Priority = QueryPriority.High;
                q.QueryID = 7;
                q.IsFirstTime = true;
                q.UIForm = form;
                // Before its first run the query uses FirstTimeMaxResults. Once that run ends it
                // switches to MaxResults (checked below).
                Assert.Equal(AppSettings.FirstTimeMaxResults, q.MaxResults);

                q.Start();
                WaitFor(delegate { lock (form.Photos) return form.Photos.ContainsKey("db1"); });
                Assert.Equal(2, q.TotalItems);
                Assert.True(form.FirstTimeSeen);
                Assert.False(q.IsFirstTime);
                Assert.Equal(AppSettings.MaxResults, q.MaxResults);
                // The saved picture's name is the query ID, an underscore, and the URL's file
                // name.
                Assert.EndsWith("7_car.gif", form.Photos["db1"]);
                WaitFor(delegate { lock (form.Details) return form.Details.Count > 0; });
                // Only "db2" arrives: the unmapped "9" is dropped and the worker goes on to "2".
                Assert.Equal(new List<string> { "db2" }, form.Details);

                // The restart runs at once and reports the negative status; the 1 s period then
                // runs it again, which the old 600 s period would not.
                q.Priority = QueryPriority.VeryHigh;
                WaitFor(delegate { lock (form.Alerts) return form.Alerts.Count >= 2; });
                // The first alert recorded is a later run's status, so the first run, which found
                // cars, raised none.
                Assert.Equal((int)ProcessorStatus.NoResults, form.Alerts[0]);

                // Over 2.5 s, which is more than two 1 s periods, the run count must not move once
                // Stop returns.
                q.Stop();
                Assert.Equal(QueryState.Stopped, q.State);
                int runs = processor.Runs;
                Thread.Sleep(2500);
                Assert.Equal(runs, processor.Runs);
            }
            finally
            {
                AppSettings.ProcessDetails = false;
                listener.Close();
            }
        }

        [Fact]
        public void RestartWhilePicturesLoadKeepsOnePictureWorker()
        {
            // inFlight counts the requests being answered right now, and most is the highest
            // overlap seen.
            int inFlight = 0, requests = 0, most = 0;
            object gate = new object();
            string baseUrl;
            // Each picture takes 300 ms, so that two workers overlap.
            HttpListener listener = Serve(out baseUrl, delegate(object o)
            {
                HttpListenerContext c = (HttpListenerContext)o;
                lock (gate) { inFlight++; requests++; most = Math.Max(most, inFlight); }
                Thread.Sleep(300);
                try { c.Response.OutputStream.Write(new byte[] { 71 }, 0, 1); c.Response.Close(); } catch (Exception) { }
                lock (gate) inFlight--;
            });
            // Lets the client open enough connections that overlapping downloads are not held back
            // on its side. Only the query can then keep the overlap at one.
            ServicePointManager.DefaultConnectionLimit = 10;
            try
            {
                AppSettings.QueryHighPriority = 600;
                AppSettings.QueryVeryHighPriority = 1;
                Processor processor = new Processor();
                processor.Cars = 8;
                // Later runs report 0 rather than NoResults.
                processor.LaterStatus = 0;
                processor.PictureUrl = baseUrl + "pic/car.gif";
                Form form = new Form();
                Query q = new Query(baseUrl, processor);
                q.Priority = QueryPriority.High;
                q.UIForm = form;
                q.Start();
                WaitFor(delegate { lock (gate) return requests > 0; });

                // Stop and Start while the first picture loads; the aborted download's answer
                // ends before the count starts again.
                q.Priority = QueryPriority.VeryHigh;
                Thread.Sleep(500);
                // Starts the maximum again from the current count after the aborted download's
                // answer has ended. Only overlaps from the restarted query count.
                lock (gate) most = inFlight;
                WaitFor(delegate { lock (form.Photos) return form.Photos.Count == 8; });
                q.Stop();
                // A maximum of 1 means the restarted query never had two picture downloads running
                // at once.
                Assert.Equal(1, most);
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void UtilNamesModulesAndDownloadsPictures()
        {
            Assert.Equal("autolist_example", Util.GetClassName("http://www.autolist.example/a?b"));
            Assert.Equal("cars_example_org", Util.GetClassName("https://cars.example.org/"));

            string baseUrl;
            HttpListener listener = ServePicture(out baseUrl);
            try
            {
                string path = Util.DownloadFile(baseUrl + "pic/car.gif", 3);
                // Files land in VImages under the base directory, named "<id>_" plus the URL's
                // file name.
                Assert.Equal(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VImages"), "3_car.gif"), path);
                Assert.Equal(3, File.ReadAllBytes(path).Length);
                // A 404 gives an empty string instead of a path.
                Assert.Equal(string.Empty, Util.DownloadFile(baseUrl + "pic/missing.gif", 3));
            }
            finally
            {
                listener.Close();
            }
        }

        [Fact]
        public void ExportWritesNumberedBlocks()
        {
            CarList cl = new CarList();
            for (int i = 1; i <= 2; i++)
            {
                CarListItem item = new CarListItem();
                item.CarListItemID = "id" + i;
                item.Make = "Make" + i;
                item.Price = "100" + i;
                cl.Add(item);
            }
            string path = Path.GetTempFileName();
            cl.Export(path);
            string text = File.ReadAllText(path);
            File.Delete(path);
            // Each car is a "Result n" line followed by "Field: value" lines, with a blank line
            // between blocks and \n line endings.
            Assert.StartsWith("Result 1\nID: id1\nMake: Make1\nPrice: 1001\n", text);
            Assert.Contains("\n\nResult 2\nID: id2\nMake: Make2", text);
        }
    }
}
