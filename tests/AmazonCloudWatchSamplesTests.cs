/*
 * Runs the sample programs against the in-process client and checks what they print and return.
 * Each test first writes its rows through UseData, which puts them in a temporary CSV file named
 * by CLOUDWATCH_DATA. It then runs a sample inside Output, which captures Console.Out and hands
 * back the text. Main is called with the key, the secret, the period in seconds, an instance id
 * and sometimes a start time.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Amazon.CloudWatch;
using Amazon.CloudWatch.Model;
using Xunit;

namespace Amazon.CloudWatch.Samples.Tests
{
    // One class, so that no two tests share Console or CLOUDWATCH_DATA at once.
    public class AmazonCloudWatchSamplesTests
    {
        // The newest CPUUtilization sample of i-a is not the file's last line, and NetworkIn
        // stands before CPUUtilization, unlike Main's order. The 10:20 sample lies past the
        // window of three 300-second periods that Main asks for from 10:00.
        private static readonly string[] InstanceData =
        {
            "2026-12-01T10:02:00Z,AWS/EC2,NetworkIn,7,Bytes,InstanceId=i-a",
            "2026-12-01T10:07:00Z,AWS/EC2,CPUUtilization,40,Percent,InstanceId=i-a",
            "2026-12-01T10:08:00Z,AWS/EC2,CPUUtilization,44,Percent,InstanceId=i-a",
            "2026-12-01T10:09:00Z,AWS/EC2,CPUUtilization,99,Percent,InstanceId=i-b",
            "2026-12-01T10:03:00Z,AWS/EC2,DiskWriteBytes,5,Bytes,InstanceId=i-a",
            "2026-12-01T10:20:00Z,AWS/EC2,DiskWriteBytes,9,Bytes,InstanceId=i-a",
            "2026-12-01T10:01:00Z,AWS/EC2,CPUUtilization,10,Percent,InstanceId=i-a",
        };

        /// <summary>
        /// Each call makes a fresh file and repoints CLOUDWATCH_DATA. The client reads the file
        /// anew at every call, so it sees only the rows of the latest UseData.
        /// </summary>
        private static void UseData(params string[] rows)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "Timestamp,Namespace,MeasureName,Value,Unit,Dimensions\n" + string.Join("\n", rows) + "\n");
            Environment.SetEnvironmentVariable("CLOUDWATCH_DATA", path);
        }

        /// <summary>
        /// Console.Out is put back in finally, so a throwing action still restores the console and
        /// its exception reaches the test. \r\n becomes \n so that the expected strings hold where
        /// WriteLine ends lines with \r\n.
        /// </summary>
        private static string Output(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString().Replace("\r\n", "\n");
        }

        /// <summary>
        /// Uses the Z-suffixed form that the client parses as UTC. For example, Now(-60) is one
        /// minute before the run, which places samples relative to the moment the test executes.
        /// </summary>
        private static string Now(double seconds)
        {
            return DateTime.UtcNow.AddSeconds(seconds).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'");
        }

        /// <summary>
        /// The window runs from 10:00 to 10:15 in 300-second periods. With i-a, the newest
        /// CPUUtilization period (10:05) holds 40 and 44, averaging 42. With an empty id the
        /// expected 61 is (40+44+99)/3, so i-b's 10:09 sample is expected to count. NetworkIn 7 and
        /// DiskWriteBytes 5 come from the 10:00 period, and the 10:20 sample stays out.
        /// </summary>
        [Theory]
        [InlineData("i-a", "CPUUtilization:42\nNetworkIn:7\nDiskWriteBytes:5\n")]
        [InlineData("", "CPUUtilization:61\nNetworkIn:7\nDiskWriteBytes:5\n")]
        public void MainPrintsTheNewestAverageOfEachMetricInItsOrder(string instanceId, string expected)
        {
            UseData(InstanceData);
            int result = 1;
            string output = Output(() => result = AmazonCloudWatchSamples.Main(new[] { "KEY", "SECRET", "300", instanceId, "2026-12-01T10:00:00" }));
            Assert.Equal(0, result);
            Assert.Equal(expected, output);
        }

        [Fact]
        public void MainWithoutStartTimeLooksBackTwoPeriods()
        {
            // With period 300, two periods back is 600 seconds. The CPUUtilization sample 60
            // seconds old falls inside and the NetworkIn sample 3600 seconds old does not, so one
            // line is expected.
            UseData(Now(-60) + ",AWS/EC2,CPUUtilization,12,Percent,InstanceId=i-a",
                    Now(-3600) + ",AWS/EC2,NetworkIn,34,Bytes,InstanceId=i-a");
            int result = 1;
            string output = Output(() => result = AmazonCloudWatchSamples.Main(new[] { "KEY", "SECRET", "300", "i-a" }));
            Assert.Equal(0, result);
            Assert.Equal("CPUUtilization:12\n", output);
        }

        [Fact]
        public void MainReturnsOneWithoutEnoughArgumentsAndTwoOnAServiceError()
        {
            int result = 0;
            string output = Output(() => result = AmazonCloudWatchSamples.Main(new[] { "KEY", "SECRET" }));
            Assert.Equal(1, result);
            Assert.Equal("Not enough paramters\n", output);

            UseData(InstanceData);
            // A period of 45 is not a multiple of 60, so the client throws InvalidParameterValue
            // with a message naming Period. Main is expected to return 2 and print it on a single
            // line.
            output = Output(() => result = AmazonCloudWatchSamples.Main(new[] { "KEY", "SECRET", "45", "i-a", "2026-12-01T10:00:00" }));
            Assert.Equal(2, result);
            Assert.Single(output.TrimEnd('\n').Split('\n'));
            Assert.Contains("Period", output);
        }

        [Fact]
        public void OriginalSdkDumpShowsTheRequestedStatisticsOrTheError()
        {
            UseData(InstanceData);
            GetMetricStatisticsRequest request = new GetMetricStatisticsRequest();
            request.StartTime = "2026-12-01T10:00:00";
            request.EndTime = "2026-12-01T10:10:00";
            request.Period = 300;
            request.Namespace = "AWS/EC2";
            request.MeasureName = "CPUUtilization";
            request.Statistics.Add("Average");
            request.Statistics.Add("Maximum");
            AmazonCloudWatch service = new AmazonCloudWatchClient("KEY", "SECRET");

            // With no dimensions, every CPUUtilization sample counts. The 10:00 period holds only
            // 10 (1 sample); the 10:05 period holds 40, 44 and 99 (3 samples, average 61, maximum
            // 99). Sum and Minimum were not asked for, so they stay unset and must not appear.
            string output = Output(() => GetMetricStatistics.InvokeGetMetricStatisticsOriginalSDK(service, request));
            Assert.Contains("                Datapoints\n                    Timestamp\n                        2026-12-01T10:00:00Z\n"
                + "                    Samples\n                        1\n                    Average\n                        10\n"
                + "                    Maximum\n                        10\n", output);
            Assert.Contains("                    Timestamp\n                        2026-12-01T10:05:00Z\n"
                + "                    Samples\n                        3\n                    Average\n                        61\n"
                + "                    Maximum\n                        99\n", output);
            Assert.DoesNotContain("Sum", output);
            Assert.DoesNotContain("Minimum", output);
            Assert.Contains("                Label\n                    CPUUtilization\n", output);
            Assert.Matches(new Regex("                RequestId\n                    [0-9a-f-]{36}\n"), output);

            // Equal start and end times fail the client's StartTime-before-EndTime check, giving
            // InvalidParameterCombination along with its ErrorResponse XML.
            request.EndTime = request.StartTime;
            output = Output(() => GetMetricStatistics.InvokeGetMetricStatisticsOriginalSDK(service, request));
            Assert.Contains("Caught Exception: ", output);
            Assert.Contains("Error Code: InvalidParameterCombination\n", output);
            Assert.Contains("XML: <", output);
        }

        [Fact]
        public void ListMetricsShowsEachMetricOnce()
        {
            UseData(InstanceData);
            string output = Output(() => ListMetricsSample.InvokeListMetrics(new AmazonCloudWatchClient("KEY", "SECRET"), new ListMetricsRequest()));
            // InstanceData holds four distinct metrics, first seen as NetworkIn/i-a,
            // CPUUtilization/i-a, CPUUtilization/i-b and DiskWriteBytes/i-a. The text before the
            // first heading is piece 0, so there are 5 pieces and piece 3 is the i-b metric.
            string[] metrics = output.Split("                Metrics\n");
            Assert.Equal(5, metrics.Length);
            Assert.Equal("                    MeasureName\n                        CPUUtilization\n"
                + "                    Dimensions\n                        Name\n                            InstanceId\n"
                + "                        Value\n                            i-b\n"
                + "                    Namespace\n                        AWS/EC2\n", metrics[3]);
        }
    }
}
