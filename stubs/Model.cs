// Stand-in for the metrics service's client library: the request, response and data classes
// that the samples in src/ use, with only the members they call. See README.md.
using System.Collections.Generic;

namespace Amazon.CloudWatch.Model
{
    public class Dimension
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public bool IsSetName() { return Name != null; }
        public bool IsSetValue() { return Value != null; }
    }

    public class GetMetricStatisticsRequest
    {
        public List<Dimension> Dimensions { get; set; } = new List<Dimension>();
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public int Period { get; set; }
        public List<string> Statistics { get; set; } = new List<string>();
        public string Namespace { get; set; }
        public string MeasureName { get; set; }
    }

    public class Datapoint
    {
        private double? samples;
        private double? average;
        private double? sum;
        private double? minimum;
        private double? maximum;

        public string Timestamp { get; set; }
        public double Samples { get { return samples ?? 0; } set { samples = value; } }
        public double Average { get { return average ?? 0; } set { average = value; } }
        public double Sum { get { return sum ?? 0; } set { sum = value; } }
        public double Minimum { get { return minimum ?? 0; } set { minimum = value; } }
        public double Maximum { get { return maximum ?? 0; } set { maximum = value; } }
        public string Unit { get; set; }
        public string CustomUnit { get; set; }

        public bool IsSetTimestamp() { return Timestamp != null; }
        public bool IsSetSamples() { return samples.HasValue; }
        public bool IsSetAverage() { return average.HasValue; }
        public bool IsSetSum() { return sum.HasValue; }
        public bool IsSetMinimum() { return minimum.HasValue; }
        public bool IsSetMaximum() { return maximum.HasValue; }
        public bool IsSetUnit() { return Unit != null; }
        public bool IsSetCustomUnit() { return CustomUnit != null; }
    }

    public class GetMetricStatisticsResult
    {
        public List<Datapoint> Datapoints { get; set; } = new List<Datapoint>();
        public string Label { get; set; }

        public bool IsSetLabel() { return Label != null; }
    }

    public class ResponseMetadata
    {
        public string RequestId { get; set; }

        public bool IsSetRequestId() { return RequestId != null; }
    }

    public class GetMetricStatisticsResponse
    {
        public GetMetricStatisticsResult GetMetricStatisticsResult { get; set; }
        public ResponseMetadata ResponseMetadata { get; set; }

        public bool IsSetGetMetricStatisticsResult() { return GetMetricStatisticsResult != null; }
        public bool IsSetResponseMetadata() { return ResponseMetadata != null; }
    }

    /// <summary>
    /// This class has no members here, so a caller can't ask for a later page; the library's
    /// ListMetricsRequest has a NextToken property for that.
    /// </summary>
    public class ListMetricsRequest
    {
    }

    public class Metric
    {
        public string MeasureName { get; set; }
        public string Namespace { get; set; }
        public List<Dimension> Dimensions { get; set; } = new List<Dimension>();

        public bool IsSetMeasureName() { return MeasureName != null; }
        public bool IsSetNamespace() { return Namespace != null; }
    }

    public class ListMetricsResult
    {
        public List<Metric> Metrics { get; set; } = new List<Metric>();
        public string NextToken { get; set; }

        public bool IsSetNextToken() { return NextToken != null; }
    }

    public class ListMetricsResponse
    {
        public ListMetricsResult ListMetricsResult { get; set; }
        public ResponseMetadata ResponseMetadata { get; set; }

        public bool IsSetListMetricsResult() { return ListMetricsResult != null; }
        public bool IsSetResponseMetadata() { return ResponseMetadata != null; }
    }
}
