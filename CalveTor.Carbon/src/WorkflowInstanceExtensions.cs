using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using CalveTor.Aluminum.Messaging.Messages;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Carbon.Data;

namespace CalveTor.Carbon
{
	/// <summary>
	/// Collection of extensions to be used with <see cref="WorkflowInstance"/>.
	/// </summary>
	public static partial class WorkflowInstanceExtensions
	{
		/// <summary>
		/// Exports the captured workflow data from an instance to XML document.
		/// </summary>
		/// <param name="instance">The instance to export.</param>
		/// <param name="model">The model that details the instance structure.</param>
		/// <returns></returns>
		public static XDocument ExportDataAsXml(this WorkflowInstance instance, CarbonModel model)
		{
            // The validated result goes unused; the call is there only to throw when the instance
            // is null, before any step is read.
            var validInstance = Validate.Argument(instance, nameof(instance)).IsNotNull();

            // Each entry is keyed by group name and item name, so the distinct, sorted group names
            // become the child elements of CapturedData in ordinal-free alphabetical order.
            var dataItems = GenerateDataItems(instance, model);
			var dataGroups = dataItems.Select(d => d.Key.Item1).Distinct().OrderBy(n => n);
			var xml = GenerateXml(instance, model, dataGroups, dataItems);
			return xml;
		}
		
		/// <summary>
		/// Builds the display name used in the XML.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="model">The model.</param>
		/// <returns></returns>
		private static string BuildDisplayName(WorkflowInstance instance, CarbonModel model)
		{
			var nameVisitor = new WorkflowDisplayNameVisitor(instance);
			return model.Accept(nameVisitor);
        }

		/// <summary>
		/// Generates a dictionary of data instances to be used for export.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="model">The model.</param>
		/// <returns></returns>
		private static Dictionary<Tuple<string, string>, object> GenerateDataItems(WorkflowInstance instance, CarbonModel model)
		{
			// Keyed by (group name, item name); the first instance seen for a key wins and later
			// ones with the same key are dropped.
			var dataItems = new Dictionary<Tuple<string, string>, object>();

			foreach (StepInstance step in instance.StepInstances)
			{
				foreach (DataInstance data in step.DataInstances)
				{
					// Items flagged ExcludeFromWorkflowData never reach the export, not even as
					// empty elements.
					if (data.Data.ExcludeFromWorkflowData)
                        continue;

					// Every exported item must sit directly under a DataGroup, because the group
					// name becomes an XML element name; anything else aborts the whole export.
					var group = data.Data.GetParent(model) as DataGroup;
					if (group == null)
					{
						throw new InvalidOperationException("expected parent of Data Item to be a Data Group");
					}

					var dataKey = new Tuple<string, string>(group.Name, data.Data.Name);
					var dataVisitor = new WorkflowDataExportVisitor(data);
					// The visitor may return null for items with no value, so the dictionary can
					// hold null entries, which LINQ to XML skips when building CapturedData.
					var xml = data.Data.Accept(dataVisitor);

					// Step order decides which duplicate is kept: the earliest step's capture.
					if (!dataItems.ContainsKey(dataKey))
						dataItems.Add(dataKey, xml);
				}
			}

			return dataItems;
		}

		/// <summary>
		/// Generates the XML from the workflow instance.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="model">The model.</param>
		/// <param name="dataGroups">The data groups.</param>
		/// <param name="dataItems">The data items.</param>
		/// <returns></returns>
		private static XDocument GenerateXml(WorkflowInstance instance, CarbonModel model, IEnumerable<string> dataGroups, Dictionary<Tuple<string, string>, object> dataItems)
		{
			var displayName = BuildDisplayName(instance, model);

            // The package version is written as major.minor.build, for example 2.5.11, with no
            // revision part.
            Guid packageId = model.PackageId;
		    var version = new Version(model.PackageVersionMajor, model.PackageVersionMinor, model.PackageVersionBuild);
		    var name = model.Name;

			// Element order here is the document layout; GetLocationElement may return null, in
			// which case StartLocation is simply omitted.
			return new XDocument(
				new XElement("WorkflowInstance",
					new XElement("Id", instance.Id.ToString()),
					new XElement("CarbonPackageId", packageId.ToString()),
					new XElement("CarbonPackageVersion", version.ToString()),
					new XElement("CarbonModelName", name),
					new XElement("WorkflowName", instance.InitiationWorkflow.Name),
					new XElement("DisplayName", displayName),
					new XElement("Company", instance.InitiationWorkflow.Company),
					new XElement("DocumentType", instance.InitiationWorkflow.DocumentType),
					new XElement("MetaData",
						new XElement("ProductPlatformId", instance.ProductPlatformId),
						new XElement("ApplicationVersionNumber", instance.ApplicationVersionNumber),
						new XElement("CapturedBySubjectId", instance.CapturedBySubjectId),
						new XElement("StartedAt",
							instance.StartedAt.ToString("O", CultureInfo.InvariantCulture)),
						new XElement("CompletedAt",
							instance.CompletedAt.ToString("O", CultureInfo.InvariantCulture)), GetLocationElement(instance),
						new XElement("DeviceId", instance.CapturedByDevicedId),
						new XElement("LogicalDeviceId", instance.CapturedByLogicalDeviceId)),
					GetInputParametersElement(instance), GetOutputParametersElement(instance),
					new XElement("CapturedData",
						dataGroups.Select(x => new XElement(x, dataItems
								.Where(i => i.Key.Item1 == x)
								.Select(y => y.Value)))
						)));
		}

		private static XElement GetLocationElement(WorkflowInstance instance)
		{
			// A position within 0.001 degrees of 0,0 on both axes is treated as no fix, so no
			// location element is written.
			if (Math.Abs(instance.Latitude) < 0.001 && Math.Abs(instance.Longitude) < 0.001)
				return null;

			return new XElement("StartLocation",
				new XAttribute("Type", "Location"),
				new XElement("Longitude", instance.Longitude),
				new XElement("Latitude", instance.Latitude));
		}

		private static XElement GetInputParametersElement(WorkflowInstance instance)
		{
			return new XElement("InputParameters",
				new XAttribute("Type", "List"),
				instance.InputParameters.Select(x => new XElement("Item", new XAttribute("Key", x.Key), x.Value != null ?
					x.Value.ToString() : x.Value))
				);
		}

		private static XElement GetOutputParametersElement(WorkflowInstance instance)
		{
			return new XElement("OutputParameters",
				new XAttribute("Type", "List"),
				instance.OutputParameters.Select(x => new XElement("Item", new XAttribute("Key", x.Key), x.Value != null ?
					x.Value.ToString() : x.Value))
				);
		}

		/// <summary>
		/// Gets the most recent captured data instance.
		/// </summary>
		/// <param name="instance">The instance.</param>
		/// <param name="dataItemName">Name of the data item.</param>
		/// <param name="dataGroupName">Name of the data group.</param>
		/// <param name="goBackFurtherIfNull">if set to <c>true</c> [go back further if null].</param>
		/// <param name="model">The model.</param>
		/// <returns></returns>
		/// <exception cref="System.InvalidOperationException">expected parent of Data Item to be a Data Group</exception>
		public static DataInstance GetMostRecentCapturedDataInstance(this WorkflowInstance instance, string dataItemName, string dataGroupName, bool goBackFurtherIfNull = false, CarbonModel model = null)
		{
			// Steps are scanned in stored order and the first match is returned, so "most recent"
			// depends on StepInstances holding the latest step first.
			foreach (StepInstance step in instance.StepInstances)
			{
				foreach (DataInstance data in step.DataInstances)
				{
					if (data.Data.Name != dataItemName)
						continue;

					// The group filter only applies when a model is also given; without a model, a
					// group name is ignored and any item with a matching name matches.
					if (!string.IsNullOrEmpty(dataGroupName))
					{
						if (model != null)
						{
							var group = data.Data.GetParent(model) as DataGroup;
							if (group == null)
							{
								throw new InvalidOperationException("expected parent of Data Item to be a Data Group");
							}

							if (group.Name != dataGroupName)
								continue;
						}
					}

					// With goBackFurtherIfNull, a match whose value is null is skipped in favour
					// of a later one; otherwise the null-valued match is returned.
					if (data.Value == null && goBackFurtherIfNull)
						continue;

					return data;
				}
			}

			// Null when nothing matches, including when every match had a null value and
			// goBackFurtherIfNull was set.
			return null;
		}
	}
}
