/*
 * Holds one department's head count, its salary factor and two PipelineUint queues of pending
 * hires and fires, and saves them as one named XML element. A new department has 10 employees,
 * with pipelines built from DAYS_FOR_HIRE and DAYS_FOR_FIRE. The gRPC constructor takes the count
 * and both pipelines from the message. The subNodeName parameter chooses the element, so several
 * departments can use the same keys under one parent.
 */
using System.Xml;
using Melretec.ch.Firma.BaseLibrary;
using Melretec.ch.Firma.BaseLibrary.Configuration;
using Melretec.ch.Firma.BaseLibrary.Exceptions;
using Melretec.ch.Firma.gRPCContract.Proto;

namespace Melretec.ch.Firma.Game.Companies {
    public class Employees {
        private const string XML_KEY_EMPLOYEE_NUMBER = "EmployeeNumber";
        private const string XML_KEY_EMPLOYEE_SALARY = "EmployeeSalaryFactor";
        private const string XML_KEY_EMPLOYEE_HIRE = "EmployeeHirePipeline";
        private const string XML_KEY_EMPLOYEE_FIRE = "EmployeeFirePipeline";
        private const uint DEFAULT_NUMBER_OF_EMPLOYEE = 10;
        private const uint DAYS_FOR_FIRE = 60;
        private const uint DAYS_FOR_HIRE = 50;
        public double SalaryFactor { get; set; } = 1;

        public Employees() {
            Number = DEFAULT_NUMBER_OF_EMPLOYEE;
            HirePipeline = new PipelineUint(DAYS_FOR_HIRE);
            FirePipeline = new PipelineUint(DAYS_FOR_FIRE);
        }

        /// <summary>
        /// SalaryFactor is not set here, so it keeps its initial value of 1.
        /// </summary>
        public Employees(GrpcEmployees grpcEmployees) {
            Number = grpcEmployees.Number;
            HirePipeline = new PipelineUint(grpcEmployees.HirePipeline);
            FirePipeline = new PipelineUint(grpcEmployees.FirePipeline);
        }

        /// <summary>
        /// Number of employees for a department
        /// </summary>
        public uint Number { get; set; }

        /// <summary>
        ///   Next hires
        /// </summary>
        public PipelineUint HirePipeline { get; set; }

        /// <summary>
        ///   Next fires
        /// </summary>
        public PipelineUint FirePipeline { get; set; }

        /// <summary>
        /// A missing element leaves every value unchanged. Reading stops at the first
        /// InvalidXmlConfig and keeps the values already read. For example, if the salary factor
        /// fails, Number is updated but both pipelines keep their previous state.
        /// </summary>
        protected void ReadData(XmlNode rootNode, string subNodeName) {
            XmlNode? subNode = rootNode.SelectSingleNode(subNodeName);
            if (subNode is null)
            {
                return;
            }
            try {
                Number = subNode.GetSingleUintValue(XML_KEY_EMPLOYEE_NUMBER);
                SalaryFactor = subNode.GetSingleDoubleValue(XML_KEY_EMPLOYEE_SALARY);

                string hireString = subNode.GetSingleStringValue(XML_KEY_EMPLOYEE_HIRE);
                string fireString = subNode.GetSingleStringValue(XML_KEY_EMPLOYEE_FIRE);
                HirePipeline = new(hireString);
                FirePipeline = new(fireString);
            }
            catch (InvalidXmlConfig) { /* nothing to do */ }
        }

        protected void WriteData(XmlWriter xmlWriter, string subNodeName) {
            xmlWriter.WriteStartElement(subNodeName);
            xmlWriter.WriteElementString(XML_KEY_EMPLOYEE_NUMBER, Number.ToString());
            xmlWriter.WriteElementString(XML_KEY_EMPLOYEE_SALARY, SalaryFactor.ToString());

            xmlWriter.WriteElementString(XML_KEY_EMPLOYEE_HIRE, HirePipeline.ToString());
            xmlWriter.WriteElementString(XML_KEY_EMPLOYEE_FIRE, FirePipeline.ToString());
            xmlWriter.WriteEndElement();
        }
    }
}
