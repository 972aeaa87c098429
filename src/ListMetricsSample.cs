/*
 * Sends one ListMetrics request and prints the response as an indented tree of field names and
 * values. Only fields whose IsSet check passes are printed, except that each metric's Dimensions
 * list is iterated without such a check. The result is printed before the response metadata. An
 * AmazonCloudWatchException is caught and its details printed; other exceptions propagate. The
 * method returns void, so callers get no status.
 */
using System;
using Amazon.CloudWatch;
using Amazon.CloudWatch.Model;

namespace Amazon.CloudWatch.Samples
{
    public class ListMetricsSample
    {
        /// <summary>
        /// The caller builds and fills the request; this method makes exactly one service call with
        /// it.
        /// </summary>
        public static void InvokeListMetrics(AmazonCloudWatch service, ListMetricsRequest request)
        {
            try
            {
                ListMetricsResponse response = service.ListMetrics(request);

      
                Console.WriteLine("Service Response");
                Console.WriteLine("=============================================================================");
                Console.WriteLine();

                Console.WriteLine("        ListMetricsResponse");
                if (response.IsSetListMetricsResult())
                {
                    Console.WriteLine("            ListMetricsResult");
                    ListMetricsResult  listMetricsResult = response.ListMetricsResult;
                    System.Collections.Generic.List<Metric> metricsList = listMetricsResult.Metrics;
                    // Each metric prints a "Metrics" header, then its measure name, its
                    // dimensions, and last its namespace.
                    foreach (Metric metrics in metricsList)
                    {
                        Console.WriteLine("                Metrics");
                        if (metrics.IsSetMeasureName())
                        {
                            Console.WriteLine("                    MeasureName");
                            Console.WriteLine("                        {0}", metrics.MeasureName); 
                        }
                        System.Collections.Generic.List<Dimension> dimensionsList = metrics.Dimensions;
                        // Each dimension gets its own header one level deeper, with its name and
                        // value below it when they are set.
                        foreach (Dimension dimensions in dimensionsList)
                        {
                            Console.WriteLine("                    Dimensions");
                            if (dimensions.IsSetName())
                            {
                                Console.WriteLine("                        Name");
                                Console.WriteLine("                            {0}", dimensions.Name); 
                            }
                            if (dimensions.IsSetValue())
                            {
                                Console.WriteLine("                        Value");
                                Console.WriteLine("                            {0}", dimensions.Value); 
                            }

                        }

                        if (metrics.IsSetNamespace())
                        {
                            Console.WriteLine("                    Namespace");
                            Console.WriteLine("                        {0}", metrics.Namespace); 
                        }

                    }
                    // NextToken is printed as-is and no further request is made with it.
                    if (listMetricsResult.IsSetNextToken())
                    {
                        Console.WriteLine("                NextToken");
                        Console.WriteLine("                    {0}", listMetricsResult.NextToken); 
                    }

                } 
                // The metadata goes after the result, which is the reverse of the order used for
                // metric statistics.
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

            }
            catch (AmazonCloudWatchException ex)
            {
                // The same exception fields are printed as in the metric statistics dump, and then
                // the method returns normally.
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
