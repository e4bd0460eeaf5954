/*
 * Contract for a report producer with a Report completion callback, a GenerateReport trigger and
 * an optional extra button.
 */
using System;

namespace Offerwall
{
    public interface IReportGenerator
    {        
        Action<Report> OnReportComplete { get; set; }
        void GenerateReport();        
        // Additional buttons
        bool hasButton { get; }
        void ButtonClick();
        string buttonLabel { get; }
    }
}
