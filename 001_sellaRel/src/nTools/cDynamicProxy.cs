/*
 * A client of a SOAP web service known only by the address of its WSDL, as a school's own
 * authentication service is: the description is read when the proxy is made, a client class is
 * generated and compiled from it, and Invoke calls one of its operations by name.
 */
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace sellaRel.nTools
{
    public class cDynamicProxy
    {
        private readonly object _client;

        public cDynamicProxy(Uri wsdlUri)
        {
            ServiceDescription description;
            using (WebClient web = new WebClient())
            using (Stream wsdl = web.OpenRead(wsdlUri))
            {
                description = ServiceDescription.Read(wsdl);
            }

            ServiceDescriptionImporter importer = new ServiceDescriptionImporter();
            importer.ProtocolName = "Soap";
            importer.Style = ServiceDescriptionImportStyle.Client;
            importer.AddServiceDescription(description, null, null);

            CodeNamespace codeNamespace = new CodeNamespace();
            CodeCompileUnit unit = new CodeCompileUnit();
            unit.Namespaces.Add(codeNamespace);
            if ((importer.Import(codeNamespace, unit) & ServiceDescriptionImportWarnings.NoCodeGenerated) != 0)
            {
                throw new InvalidOperationException("No client could be generated from " + wsdlUri);
            }

            CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", "System.Xml.dll", "System.Web.Services.dll" });
            parameters.GenerateInMemory = true;
            CompilerResults results;
            using (CodeDomProvider compiler = CodeDomProvider.CreateProvider("CSharp"))
            {
                results = compiler.CompileAssemblyFromDom(parameters, unit);
            }
            if (results.Errors.HasErrors)
            {
                throw new InvalidOperationException("The client generated from " + wsdlUri + " does not compile: " + results.Errors[0].ErrorText);
            }

            Type clientType = results.CompiledAssembly.GetTypes().First(t => typeof(SoapHttpClientProtocol).IsAssignableFrom(t));
            _client = Activator.CreateInstance(clientType);
        }

        /// <summary>
        /// Calls the operation of that name with the arguments in order and returns its result.
        /// </summary>
        public object Invoke(string methodName, params object[] args)
        {
            return _client.GetType().GetMethod(methodName).Invoke(_client, args);
        }
    }
}
