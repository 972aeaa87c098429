/*
 * Provides two ways to run a GetMetricStatistics call on a CloudWatch client.
 * InvokeGetMetricStatistics prints only the Average of the datapoint with the latest Timestamp, as
 * "Label:value". It returns 0 on success or 2 when the service throws AmazonCloudWatchException,
 * and Main passes that code on as its exit code. InvokeGetMetricStatisticsOriginalSDK prints the
 * whole response as an indented tree of field names and values, and returns nothing. Both methods
 * catch only AmazonCloudWatchException, so any other exception propagates to the caller.
 */
using System;
using Amazon.CloudWatch;
using System.Collections.Generic;
using Amazon.CloudWatch.Model;

namespace Amazon.CloudWatch.Samples
{
    public class GetMetricStatistics
    {
        /// <summary>
        /// Scans every datapoint and keeps the Average of the one whose parsed Timestamp is
        /// greatest.
        /// </summary>
        public static int InvokeGetMetricStatistics(AmazonCloudWatch service, GetMetricStatisticsRequest request)
        {
            try
            {
                GetMetricStatisticsResponse response = service.GetMetricStatistics(request);

                // If the response has no result, nothing is printed, yet the method still returns
                // 0.
                if (response.IsSetGetMetricStatisticsResult())
                {
                    GetMetricStatisticsResult  getMetricStatisticsResult = response.GetMetricStatisticsResult;
                    System.Collections.Generic.List<Datapoint> datapointsList = getMetricStatisticsResult.Datapoints;
                    string average = "";
                    // This start value is earlier than any real datapoint, so the first datapoint
                    // parsed replaces it.
                    DateTime latestTime = DateTime.Parse("1800-01-01T00:00");

                    foreach (Datapoint datapoints in datapointsList)
                    {
                        //return the latest datapoint                         
                        var currentTime = DateTime.Parse(datapoints.Timestamp);
                        // The comparison is strict, so among datapoints with equal timestamps the
                        // first in the list wins. For example, points at 10:00 with average 5 and
                        // at 10:05 with average 7 print "Label:7".
                        if (currentTime > latestTime)
                        {
                            average = datapoints.Average.ToString();
                            latestTime = currentTime;
                        }

                    }
                    // An empty datapoint list leaves average empty, so the method prints nothing
                    // and still returns 0.
                    if (average.Length > 0) Console.WriteLine(getMetricStatisticsResult.Label + ":" + average); 
                }
                return 0;

            }
            catch (AmazonCloudWatchException ex)
            {
                Console.WriteLine(ex.Message);
                // Code 2 separates a service error from the argument error (1) that Main returns.
                return 2;
            }
        }
        /// <summary>
        /// Prints every field that its IsSet check reports as present, labelled and indented by
        /// depth. It returns void, so the caller cannot tell success from a caught error.
        /// </summary>
        public static void InvokeGetMetricStatisticsOriginalSDK(AmazonCloudWatch service, GetMetricStatisticsRequest request)
        {
            try
            {
                GetMetricStatisticsResponse response = service.GetMetricStatistics(request);

      
                Console.WriteLine("Service Response");
                Console.WriteLine("=============================================================================");
                Console.WriteLine();

                Console.WriteLine("        GetMetricStatisticsResponse");

                // Response metadata is printed before the result here.
                if (response.IsSetResponseMetadata()) 
                {
                    Console.WriteLine("            ResponseMetadata");
                    ResponseMetadata  responseMetadata = response.ResponseMetadata;
                    if (responseMetadata.IsSetRequestId())
                    {
                        Console.WriteLine("                RequestId");
                        Console.WriteLine("                    {0}", responseMetadata.RequestId); 
                    }

                } 
                if (response.IsSetGetMetricStatisticsResult())
                {
                    Console.WriteLine("            GetMetricStatisticsResult");
                    GetMetricStatisticsResult  getMetricStatisticsResult = response.GetMetricStatisticsResult;
                    System.Collections.Generic.List<Datapoint> datapointsList = getMetricStatisticsResult.Datapoints;

                    // Each datapoint prints a "Datapoints" header, then its set fields in a fixed
                    // order: timestamp, samples, average, sum, minimum, maximum, unit, custom
                    // unit.
                    foreach (Datapoint datapoints in datapointsList)
                    {
                        
                        Console.WriteLine("                Datapoints");
                        if (datapoints.IsSetTimestamp())
                        {
                            Console.WriteLine("                    Timestamp");
                            Console.WriteLine("                        {0}", datapoints.Timestamp); 
                        }
                        if (datapoints.IsSetSamples())
                        {
                            Console.WriteLine("                    Samples");
                            Console.WriteLine("                        {0}", datapoints.Samples); 
                        }
                        if (datapoints.IsSetAverage())
                        {
                            Console.WriteLine("                    Average");
                            Console.WriteLine("                        {0}", datapoints.Average); 
                        }
                        if (datapoints.IsSetSum())
                        {
                            Console.WriteLine("                    Sum");
                            Console.WriteLine("                        {0}", datapoints.Sum); 
                        }
                        if (datapoints.IsSetMinimum())
                        {
                            Console.WriteLine("                    Minimum");
                            Console.WriteLine("                        {0}", datapoints.Minimum); 
                        }
                        if (datapoints.IsSetMaximum())
                        {
                            Console.WriteLine("                    Maximum");
                            Console.WriteLine("                        {0}", datapoints.Maximum); 
                        }
                        if (datapoints.IsSetUnit())
                        {
                            Console.WriteLine("                    Unit");
                            Console.WriteLine("                        {0}", datapoints.Unit); 
                        }
                        if (datapoints.IsSetCustomUnit())
                        {
                            Console.WriteLine("                    CustomUnit");
                            Console.WriteLine("                        {0}", datapoints.CustomUnit); 
                        }

                    }
                    // The label is printed after all the datapoints, at the same depth as their
                    // headers.
                    if (getMetricStatisticsResult.IsSetLabel())
                    {
                        Console.WriteLine("                Label");
                        Console.WriteLine("                    {0}", getMetricStatisticsResult.Label); 
                    }

                } 

            }
            catch (AmazonCloudWatchException ex)
            {
                // Prints the status code, error code, type, request ID and raw XML that the
                // exception carries, then returns normally.
                Console.WriteLine("Caught Exception: " + ex.Message);
                Console.WriteLine("Response Status Code: " + ex.StatusCode);
                Console.WriteLine("Error Code: " + ex.ErrorCode);
                Console.WriteLine("Error Type: " + ex.ErrorType);
                Console.WriteLine("Request ID: " + ex.RequestId);
                Console.WriteLine("XML: " + ex.XML);
            }
        }


    }
}
