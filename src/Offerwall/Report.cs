namespace Offerwall
{
    /// <summary>
    /// The result of IReportGenerator.GenerateReport.
    /// </summary>
    public class Report
    {
    }
}
