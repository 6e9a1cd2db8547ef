/*
 * Sales staff start with 20 employees at a salary factor of 1, set after the base constructor has
 * run. Their XML data lives under this class's own element name.
 */
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using System.Xml;

namespace Melretec.ch.Firma.Game.Companies
{
    public class SalesEmployees : Employees
    {

        #region Constants
        private const string XML_SALES_EMPLOYEES_NODE = "SalesEmployess";
        public const uint DEFAULT_NUMBER_OF_EMPLOYEES = 20;
        public const double DEFAULT_SALARY_FACTOR_OF_EMPLOYEES = 1;
        #endregion
        #region Constructor
        public SalesEmployees() : base()
        {
            Number = DEFAULT_NUMBER_OF_EMPLOYEES;
            SalaryFactor = DEFAULT_SALARY_FACTOR_OF_EMPLOYEES;
        }
        #endregion
        #region ReadAndWrite
        /// <summary>
        /// Passes this class's element name to the base overload, so reading and writing use the
        /// same node.
        /// </summary>
        public void ReadData(XmlNode rootNode)
        {
            ReadData(rootNode, XML_SALES_EMPLOYEES_NODE);
        }
        public void WriteData(XmlWriter xmlWriter)
        {
            WriteData(xmlWriter, XML_SALES_EMPLOYEES_NODE);
        }
        #endregion
    }
}
