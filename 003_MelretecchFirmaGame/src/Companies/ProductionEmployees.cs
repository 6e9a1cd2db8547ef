/*
 * Production staff start with 50 employees at a 0.8 salary factor, set after the base constructor
 * has run. Their XML data lives under this class's own element name.
 */
using Melretec.ch.Firma.BaseLibrary.Configuration;
using System.Xml;

namespace Melretec.ch.Firma.Game.Companies
{
    public class ProductionEmployees : Employees
    {
        #region Constants
        private const string XML_PRODUCTION_EMPLOYEES_NODE = "ProductionEmployess";
        public const uint DEFAULT_NUMBER_OF_EMPLOYEES = 50;
        public const double DEFAULT_SALARY_FACTOR_OF_EMPLOYEES = 0.8;
        #endregion
        #region Constructor
        public ProductionEmployees() : base()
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
            ReadData(rootNode, XML_PRODUCTION_EMPLOYEES_NODE);
        }
        public void WriteData(XmlWriter xmlWriter)
        {
            WriteData(xmlWriter, XML_PRODUCTION_EMPLOYEES_NODE);
        }
        #endregion
    }
}
