// Stand-in for the host's common CDR application record (see README.md): what every product's
// application shares: its key across products, its plan copies, properties and attachments.
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	public partial interface IApplication : IComponent
	{
		/// <summary>The plan copies given with the application when it is added.</summary>
		IComponentCollection<IComponent> PlanCopies { get; }
		IApplicationPropertyCollection ApplicationProperties { get; }
		IComponentCollection<IApplicationAttachment> ApplicationAttachments { get; }
	}

	public partial class Application
	{
		private readonly ComponentCollection<IComponent> planCopies = new ComponentCollection<IComponent>();
		private readonly ApplicationPropertyCollection properties = new ApplicationPropertyCollection();
		private readonly ComponentCollection<IApplicationAttachment> attachments = new ComponentCollection<IApplicationAttachment>();

		public IComponentCollection<IComponent> PlanCopies { get { return planCopies; } }
		public IApplicationPropertyCollection ApplicationProperties { get { return properties; } }
		public IComponentCollection<IApplicationAttachment> ApplicationAttachments { get { return attachments; } }
	}

	/// <summary>A property of the Property module linked to an application.</summary>
	public partial interface IApplicationProperty : IComponent
	{
		Property.IPropertyInformation Property { get; set; }
	}

	[Serializable]
	public partial class ApplicationProperty : Component, IApplicationProperty
	{
		private Property.IPropertyInformation property = new Property.PropertyInformation();
		public int ApplicationPropertyKey { get; set; }
		public Property.IPropertyInformation Property { get { return property; } set { property = value; } }
	}

	public partial interface IApplicationPropertyCollection : IComponentCollection<IApplicationProperty> { }

	[Serializable]
	public partial class ApplicationPropertyCollection : ComponentCollection<IApplicationProperty>, IApplicationPropertyCollection { }

	/// <summary>An attachment of an application.</summary>
	public partial interface IApplicationAttachment : IComponent
	{
		Attachment Attachment { get; }
	}

	[Serializable]
	public partial class ApplicationAttachment : Component, IApplicationAttachment
	{
		private readonly Attachment attachment = new Attachment();
		public int ApplicationAttachmentKey { get; set; }
		public Attachment Attachment { get { return attachment; } }
	}

	[Serializable]
	public partial class Attachment
	{
		public int AttachmentKey { get; set; }
		public string AttachmentID { get; set; }
	}
}
