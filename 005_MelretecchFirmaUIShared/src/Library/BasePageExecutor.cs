/*
 * Base for page executors that turn text typed on a page into numbers, write them into the company
 * data of the connected page and push the company to the server. Derived executors parse each
 * input with the two static helpers, which map empty text to zero and turn parse failures into an
 * InputException carrying a German message for the user. They then call SendCompanyDataToServer
 * only when some value changed.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.Game.Companies;
using Melretec.ch.Firma.UI.Shared.Exceptions;
using Melretec.ch.Firma.UI.Shared.Pages;

namespace Melretec.ch.Firma.UI.Shared.Library;

public class BasePageExecutor
{
    public BasePageExecutor(ConnectedPageWithApply page)
    {
        Page = page;
        // MyCompany is taken from the page once, at construction; if the page later points to
        // another company, this executor keeps the first one.
        MyCompany = page.MyCompany;
    }

    private ConnectedPageWithApply Page { get; set; }
    public Company MyCompany { get; set; }
    public CompanyData MyCompanyData { get { return MyCompany.Data; } }

    // Interaction with server
    protected void SendCompanyDataToServer()
    {
        // Passes the whole MyCompany, so callers must write the parsed values into MyCompanyData
        // before calling this.
        Page.Proxy.SetCompanyData(MyCompany);
    }

    // Verification of user Input
    protected static uint GetUintValueFromString(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return 0;
        }
        try
        {
            // uint.Parse turns "-3" or "5000000000" into an OverflowException and "1.5" or "abc"
            // into a FormatException; both are mapped to the messages below.
            return uint.Parse(value);
        }
        catch (FormatException)
        {
            throw new InputException("Der Wert '" + value + "' ist ungültig. Bitte ganzzahligen Wert verwenden.");
        }
        catch (OverflowException)
        {
            throw new InputException("Der Wert '" + value + "' ist negativ oder zu gross. Bitte ganzzahligen Wert verwenden.");
        }
    }

    protected static decimal GetdecimalValueFromString(string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            return decimal.Zero;
        }
        try
        {
            decimal decimalValue = decimal.Parse(value);
            // decimal.Parse accepts a minus sign, so negatives are rejected here; this
            // InputException is thrown inside the try but passes the FormatException handler
            // untouched.
            if (decimalValue < 0)
            {
                throw new InputException("Der Wert '" + value + "' ist negativ. Bitte positiven Wert verwenden.");
            }
            else
            {
                return decimalValue;
            }
        }
        catch (FormatException)
        {
            throw new InputException("Der Wert '" + value + "' ist ungültig.");
        }
    }

    // The two values are the same, so return false
    protected static bool DecideWhetherValueChanged(uint newValue, PipelineUint pipeline)
    {
        // Stores the new value only when it differs, so one call both detects and records a
        // change; e.g. NewestValue 10 and newValue 12 sets NewestValue to 12 and returns true.
        if (newValue == pipeline.NewestValue)
        {
            return false;
        }
        else
        {
            pipeline.NewestValue = newValue;
            return true;
        }
    }

}
