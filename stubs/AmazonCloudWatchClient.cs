// Stand-in for the metrics service's client library and for the service itself: the client
// does the service's work in-process, on the CSV file of raw samples that the environment
// variable CLOUDWATCH_DATA names, read afresh at each call. See README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using Amazon.CloudWatch.Model;

namespace Amazon.CloudWatch
{
    public interface AmazonCloudWatch
    {
        GetMetricStatisticsResponse GetMetricStatistics(GetMetricStatisticsRequest request);

        ListMetricsResponse ListMetrics(ListMetricsRequest request);
    }

    public class AmazonCloudWatchException : Exception
    {
        public AmazonCloudWatchException(string message) : base(message)
        {
        }

        public AmazonCloudWatchException(string message, HttpStatusCode statusCode, string errorCode, string errorType, string requestId, string xml) : base(message)
        {
            StatusCode = statusCode;
            ErrorCode = errorCode;
            ErrorType = errorType;
            RequestId = requestId;
            XML = xml;
        }

        public HttpStatusCode StatusCode { get; }
        public string ErrorCode { get; }
        public string ErrorType { get; }
        public string RequestId { get; }
        public string XML { get; }
    }

    public class AmazonCloudWatchClient : AmazonCloudWatch
    {
        // Kept as a client keeps them; nothing here signs requests, so they are not checked.
        private readonly string accessKeyId;
        private readonly string secretAccessKey;

        public AmazonCloudWatchClient(string accessKeyId, string secretAccessKey)
        {
            this.accessKeyId = accessKeyId;
            this.secretAccessKey = secretAccessKey;
        }

        public GetMetricStatisticsResponse GetMetricStatistics(GetMetricStatisticsRequest request)
        {
            if (request.Period <= 0 || request.Period % 60 != 0)
            {
                throw Refusal("InvalidParameterValue", "The parameter Period must be a positive multiple of 60.");
            }
            DateTime startTime = ParseUtc(request.StartTime);
            DateTime endTime = ParseUtc(request.EndTime);
            if (startTime >= endTime)
            {
                throw Refusal("InvalidParameterCombination", "The parameter StartTime must be before EndTime.");
            }

            IEnumerable<Sample> samples = ReadSamples().Where(sample =>
                sample.Namespace == request.Namespace && sample.MeasureName == request.MeasureName
                && sample.Timestamp >= startTime && sample.Timestamp < endTime
                && request.Dimensions.All(wanted => sample.Dimensions.Any(dimension =>
                    dimension.Name == wanted.Name && dimension.Value == wanted.Value)));

            GetMetricStatisticsResult result = new GetMetricStatisticsResult();
            result.Label = request.MeasureName;
            var periods = samples.GroupBy(sample => (long)(sample.Timestamp - startTime).TotalSeconds / request.Period);
            // Datapoints come out sorted by period start here, whereas the service returns them in
            // no set order.
            foreach (IGrouping<long, Sample> period in periods.OrderBy(period => period.Key))
            {
                List<double> values = period.Select(sample => sample.Value).ToList();
                Datapoint datapoint = new Datapoint();
                datapoint.Timestamp = startTime.AddSeconds(period.Key * request.Period).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
                datapoint.Samples = values.Count;
                datapoint.Unit = period.First().Unit;
                if (request.Statistics.Contains("Average")) datapoint.Average = values.Average();
                if (request.Statistics.Contains("Sum")) datapoint.Sum = values.Sum();
                if (request.Statistics.Contains("Minimum")) datapoint.Minimum = values.Min();
                if (request.Statistics.Contains("Maximum")) datapoint.Maximum = values.Max();
                result.Datapoints.Add(datapoint);
            }

            GetMetricStatisticsResponse response = new GetMetricStatisticsResponse();
            response.GetMetricStatisticsResult = result;
            response.ResponseMetadata = NewResponseMetadata();
            return response;
        }

        public ListMetricsResponse ListMetrics(ListMetricsRequest request)
        {
            // The request is ignored: every distinct metric in the file comes back in one response
            // and NextToken stays null. The service instead returns long lists a page at a time,
            // with a NextToken for the next call.
            ListMetricsResult result = new ListMetricsResult();
            HashSet<string> seen = new HashSet<string>();
            foreach (Sample sample in ReadSamples())
            {
                // The data file's fields hold no commas, so a comma keeps the parts of the key apart.
                IEnumerable<string> pairs = sample.Dimensions.Select(dimension => dimension.Name + "=" + dimension.Value);
                string key = sample.Namespace + "," + sample.MeasureName + "," + string.Join(";", pairs.OrderBy(pair => pair, StringComparer.Ordinal));
                if (seen.Add(key))
                {
                    Metric metric = new Metric();
                    metric.Namespace = sample.Namespace;
                    metric.MeasureName = sample.MeasureName;
                    metric.Dimensions.AddRange(sample.Dimensions);
                    result.Metrics.Add(metric);
                }
            }

            ListMetricsResponse response = new ListMetricsResponse();
            response.ListMetricsResult = result;
            response.ResponseMetadata = NewResponseMetadata();
            return response;
        }

        private class Sample
        {
            public DateTime Timestamp;
            public string Namespace;
            public string MeasureName;
            public double Value;
            public string Unit;
            public List<Dimension> Dimensions = new List<Dimension>();
        }

        // The header line Timestamp,Namespace,MeasureName,Value,Unit,Dimensions, then one sample
        // a line; Dimensions is Name=Value pairs joined by ';', empty for none.
        private static List<Sample> ReadSamples()
        {
            string path = Environment.GetEnvironmentVariable("CLOUDWATCH_DATA");
            if (string.IsNullOrEmpty(path))
            {
                throw new AmazonCloudWatchException("CLOUDWATCH_DATA is not set: it names the file of metric samples.");
            }
            string[] lines;
            try
            {
                lines = File.ReadAllLines(path);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                throw new AmazonCloudWatchException("The metric data file " + path + " can't be read: " + ex.Message);
            }

            List<Sample> samples = new List<Sample>();
            foreach (string line in lines.Skip(1))
            {
                string[] fields = line.Split(',');
                Sample sample = new Sample();
                sample.Timestamp = ParseUtc(fields[0]);
                sample.Namespace = fields[1];
                sample.MeasureName = fields[2];
                sample.Value = double.Parse(fields[3], CultureInfo.InvariantCulture);
                sample.Unit = fields[4];
                foreach (string pair in fields[5].Split(';', StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] nameValue = pair.Split('=', 2);
                    Dimension dimension = new Dimension();
                    dimension.Name = nameValue[0];
                    dimension.Value = nameValue[1];
                    sample.Dimensions.Add(dimension);
                }
                samples.Add(sample);
            }
            return samples;
        }

        // A time without a zone designator is taken as UTC.
        private static DateTime ParseUtc(string time)
        {
            return DateTime.Parse(time, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        }

        private static ResponseMetadata NewResponseMetadata()
        {
            ResponseMetadata metadata = new ResponseMetadata();
            metadata.RequestId = Guid.NewGuid().ToString();
            return metadata;
        }

        private static AmazonCloudWatchException Refusal(string errorCode, string message)
        {
            string requestId = Guid.NewGuid().ToString();
            XElement xml = new XElement("ErrorResponse",
                new XElement("Error", new XElement("Type", "Sender"), new XElement("Code", errorCode), new XElement("Message", message)),
                new XElement("RequestId", requestId));
            return new AmazonCloudWatchException(message, HttpStatusCode.BadRequest, errorCode, "Sender", requestId, xml.ToString(SaveOptions.DisableFormatting));
        }
    }
}
