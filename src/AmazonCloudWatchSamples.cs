/*
 * Reads the access key ID, the secret key and a period from the command line, plus an optional
 * instance ID and an optional start time. It builds one GetMetricStatisticsRequest for the AWS/EC2
 * namespace. It then queries seven measures in turn through
 * GetMetricStatistics.InvokeGetMetricStatistics, changing only MeasureName between the calls. The
 * first nonzero code ends the run as the exit code: 1 for too few arguments, 2 for a service
 * error.
 */
using System;
using Amazon.CloudWatch;
using Amazon.CloudWatch.Model;

namespace Amazon.CloudWatch.Samples
{
    public class AmazonCloudWatchSamples
    {
        public static int Main(string[] args)
        {
            // At least three arguments are needed: the access key ID, the secret key, and the
            // period as an integer number of seconds.
            if (args.Length < 3)
            {
                Console.WriteLine("Not enough paramters");
                System.Threading.Thread.Sleep(1000);
                return 1;
            }
           

            string accessKeyID = args[0];
            string secretAccessKeyID = args[1];
            int period = int.Parse(args[2]);
           
            string instanceId = "";
            if(args.Length >= 4) {
                instanceId = args[3];
            }

            DateTime startTime = DateTime.UtcNow;
            // The default window runs from two periods ago up to now; for example, a period of 300
            // gives a start of now minus 600 s.
            startTime = startTime.AddSeconds(period * -2);
            DateTime endTime = DateTime.UtcNow;

            if (args.Length >= 5)
            {
                //override date for testing
                startTime = DateTime.Parse(args[4]);
                // When a start time is given, the window becomes three periods long. With a period
                // of 300, the end is the start plus 900 s.
                endTime = startTime.AddSeconds(period * 3);
            }

            
            AmazonCloudWatch service = new AmazonCloudWatchClient(accessKeyID, secretAccessKeyID);
            GetMetricStatisticsRequest request = new GetMetricStatisticsRequest();

            // The 'T' is copied as a literal. The result carries no zone suffix, and the default
            // times come from UtcNow.
            string timeFormat = "yyyy-MM-ddTHH:mm:ss";

            // With no instance ID, the request has no dimensions at all.
            if (instanceId.Length > 0)
            {
                Dimension dimensionOne = new Dimension();
                dimensionOne.Name = "InstanceId";
                dimensionOne.Value = instanceId;

                request.Dimensions.Add(dimensionOne);
            }

            request.StartTime = startTime.ToString(timeFormat);

            request.EndTime = endTime.ToString(timeFormat);

            request.Period = period;

            request.Statistics.Add("Average");

            request.Namespace = "AWS/EC2";

            request.MeasureName = "CPUUtilization";


            // The same request object is reused for every call, so the window, period, statistic
            // and dimension stay fixed and only the measure changes.
            int success = GetMetricStatistics.InvokeGetMetricStatistics(service, request);
            if (success != 0) 
                return success;

            request.MeasureName = "NetworkIn";

            success = GetMetricStatistics.InvokeGetMetricStatistics(service, request);
            if (success != 0)
                return success;

            request.MeasureName = "NetworkOut";

            success = GetMetricStatistics.InvokeGetMetricStatistics(service, request);
            if (success != 0)
                return success;

            request.MeasureName = "DiskReadOps";

            success = GetMetricStatistics.InvokeGetMetricStatistics(service, request);
            if (success != 0)
                return success;

            request.MeasureName = "DiskWriteOps";

            success = GetMetricStatistics.InvokeGetMetricStatistics(service, request);
            if (success != 0)
                return success;

            request.MeasureName = "DiskReadBytes";

            success = GetMetricStatistics.InvokeGetMetricStatistics(service, request);
            if (success != 0)
                return success;

            request.MeasureName = "DiskWriteBytes";

            success = GetMetricStatistics.InvokeGetMetricStatistics(service, request);
            if (success != 0)
                return success;

            // This is reached only after all seven calls return 0, so it returns 0.
            return success;
                
            }
        
    }
}
