// Stand-in for the host's CDR template set-up (see README.md): a product's settings. Asset
// Management is not purchased here, so ShowAsset stays off.
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	public partial interface ITemplateSetupBase
	{
		bool ShowAsset { get; }
	}

	public partial interface ITemplateSetup : IComponent, ITemplateSetupBase
	{
		CDRProductFamily CDRProductFamily { get; set; }
	}

	[Serializable]
	public partial class TemplateSetup : Component, ITemplateSetup
	{
		public CDRProductFamily CDRProductFamily { get; set; }
		public bool ShowAsset { get { return false; } }
		/// <summary>The settings of the product family; the stand-in's are the defaults.</summary>
		public override Result LoadByKey() { return Result.Success; }
	}
}
