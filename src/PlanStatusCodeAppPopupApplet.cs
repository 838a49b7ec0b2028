/*
 * Runs a status-code lookup popup for planning. InitView records the application type, either in
 * applet state or as a loaded type key in the session, marks the next search as initial and opens
 * the page. PerformSearch then turns the prefilled status code and type into filters on the first
 * search and reads the edit boxes on later ones. Whenever a session exists, it also adds
 * date-validity filters. SetDefaultValues creates the StatusCodeLink component that InitView,
 * ClearForm and PerformSearch fetch by id, and CleanUpStateSettings drops the session key and
 * state values.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.ControlHelper;
using Welririx.Core.Clientele;
using Welririx.User.Parameter;
using Welririx.User.StartPnt;
using Welririx.Search;
using System.Collections;

namespace Welririx.CDR.Planning
{
	public class PlanStatusCodeAppPopupApplet : SearchApplet
	{
		private const string m_STATUSCODELINK			= "StatusCodeLink";
		private const string m_PAGENAV					= "PageNav";
		private const string m_INITLOAD					= "InitialLoad";
		private const string m_APPLTYPE					= "PlanApplType";


		//-------------------------------------------------------------
		public PlanStatusCodeAppPopupApplet()
			: base()
		{
			SearchPerformToWindow = true;	
		}

		//=============================
		protected override string PageUrl
		{
			get
			{
				// True selects PlanStatusCodeAppPopup.ascx and false selects the WApType page, so
				// both InitView overloads set the flag before PageUrl is read.
				if(ShowApTypeControl)
					return PagePath + "/PlanStatusCodeAppPopup.ascx";
				else
					return PagePath + "/PlanStatusCodeAppPopupWApType.ascx";
			}
		}

		/// <summary>
		/// Set only by InitView and not kept through SaveStateValue.
		/// </summary>
		bool ShowApTypeControl;

		//-----------------------
		protected string SessionApplTypeKey
		{
			// The instance id prefix keeps each popup's session entry separate.
			get { return VContext.InstanceId + "_APPLTYPEKEY"; }
		}

		protected string PlanApplType
		{
			get { return (GetStateValue(m_APPLTYPE) != null) ? GetStateValue(m_APPLTYPE).ToString() : ""; }
			set { SaveStateValue(m_APPLTYPE, value); }
		}

		#region private event handlers
		//-------------------------------------------------------------
		protected override void CleanUpStateSettings()
		{
			// The type key lives in the session rather than in applet state, so it is removed
			// explicitly here.
			if (VContext.Session!= null && VContext.Session[SessionApplTypeKey] != null)
				VContext.Session.Remove(SessionApplTypeKey);
			base.CleanUpStateSettings();

			ClearStateValue(m_PAGENAV);
			ClearStateValue(m_INITLOAD);
			ClearStateValue(m_APPLTYPE);
		}
		#endregion

		//=============================
		public Result InitView(bool modal, string applType, bool showTypeWindow)
		{
			ShowApTypeControl = showTypeWindow;
			// When the type window is shown, the code is kept in state and becomes a Starting
			// filter on the first search. Otherwise the ApplicationType is loaded by code, and its
			// numeric key is stored in the session for PerformSearch.
			if (showTypeWindow == true)
				PlanApplType = applType;
			else
			{
				IApplicationType apTypeKey = (IApplicationType)ServerApplication.NewComponent("Welririx.CDR.Planning.ApplicationType", null, CurrentUser);
				if (apTypeKey != null)
				{
					apTypeKey.ApplicationType = applType;
					IComponent applTypeKey = apTypeKey as IComponent;
					applTypeKey.LoadByID();
					VContext.Session[SessionApplTypeKey] = apTypeKey.ApplicationTypeKey;
				}
			}
			IStatusCodeLink comp = CompList.GetById <IStatusCodeLink>(m_STATUSCODELINK);
			comp.PlanTypeKey.ApplicationType = applType;
			// Makes the next PerformSearch build filters from these prefilled values instead of
			// the edit boxes.
			SaveStateValue(m_INITLOAD, true);
			return base.InitView(modal, true, this.PageUrl);
		}
		public Result InitView(bool modal, string applType, bool showTypeWindow, string StatusCode)
		{
			ShowApTypeControl = showTypeWindow;
			// A null or empty status code falls back to the three-argument overload.
			if (!string.IsNullOrEmpty(StatusCode))
			{
				IStatusCodeLink comp = CompList.GetById<IStatusCodeLink>(m_STATUSCODELINK);
				comp.StatusCode.Code = StatusCode;
				comp.PlanTypeKey.ApplicationType = applType;
				DBOperativeCollection wheres = new DBOperativeCollection();
				// Placed first because the initial PerformSearch reads wheres[0], removes it and
				// re-adds it; with code "AB" the list ends with one Code Starting "AB" filter.
				wheres.Add(new IDOperativeByCommonID("CDR.Planning", "StatusCodeLink.StatusCode.Code", ComparisonOperator.Starting, StatusCode));
				if (showTypeWindow == true)
					PlanApplType = applType;
				else
				{
					IApplicationType apTypeKey = (IApplicationType)ServerApplication.NewComponent("Welririx.CDR.Planning.ApplicationType", null, CurrentUser);
					if (apTypeKey != null)
					{
						apTypeKey.ApplicationType = applType;
						IComponent applTypeKey = apTypeKey as IComponent;
						applTypeKey.LoadByID();
						VContext.Session[SessionApplTypeKey] = apTypeKey.ApplicationTypeKey;
					}

				}
				SaveStateValue(m_INITLOAD, true);
				return base.InitView(modal, true, this.PageUrl, wheres);
			}
			else
				return InitView(modal, applType, showTypeWindow);
		}

		//=============================
		protected override Result SetDefaultValues()
		{
			Result res = Result.Success;
			try
			{
				Stack stkPageNav = new Stack();
				if (stkPageNav != null)
					SaveStateValue(m_PAGENAV, stkPageNav);
				res = base.SetDefaultValues();
				// Clearing first leaves exactly one StatusCodeLink component under its id.
				if (CompList != null)
					CompList.Clear();
				CompList.Add(NewComponent("Welririx.CDR.Planning.StatusCodeLink", Context.CurrentUser), m_STATUSCODELINK);
			}
			catch (Exception exp)
			{
				// Exceptions go to an error box instead of the caller, and res keeps whatever it
				// held at that point.
				OpenErrorBox(exp);
			}
			return res;
		}

		//-----------------------
		public override Result ClearForm()
		{
			IStatusCodeLink comp = CompList.GetById <IStatusCodeLink>(m_STATUSCODELINK);
			comp.Clear();
			return base.ClearForm();
		}

		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			Result res = Result.Success;
			string StatusCode = "";
			// InitView must have stored this flag; unboxing a missing value fails.
			bool Initial = (bool)GetStateValue(m_INITLOAD);
			if (!Initial){
				IStatusCodeLink comp = CompList.GetById <IStatusCodeLink>(m_STATUSCODELINK);
				comp.StatusCode.Code = GetControlValContaining<string>("ebStatusCode");
				comp.PlanTypeKey.ApplicationType = GetControlValContaining<string>("ebApplType");
			}
			if (wheres == null)
				wheres = new DBOperativeCollection();
			else
			{
				if (wheres.Count > 0)
				{
					if (Initial)
					{
						if ((wheres[0].Value==null)||(wheres[0].Value.ToString().Length == 0))
							StatusCode = "";
						else
							StatusCode = wheres[0].Value.ToString();
						wheres.RemoveAt(0);
						}
					}
				}
			if (wheres != null){
				if (VContext.Session != null){
					if (Initial){
						// On the initial search a single leftover entry is dropped too, leaving
						// only the filters rebuilt from the status code and PlanApplType.
						if (wheres.Count == 1)
							wheres.RemoveAt(0);
						if (StatusCode.Length > 0)
							wheres.Add(new IDOperativeByCommonID("CDR.Planning", "StatusCodeLink.StatusCode.Code", ComparisonOperator.Starting, StatusCode));
						if (PlanApplType.Length > 0)
							wheres.Add(new IDOperativeByCommonID("CDR.Planning", "StatusCodeLink.PlanTypeKey.ApplicationType", ComparisonOperator.Starting, PlanApplType));
						// After the first search, the edit boxes drive the component instead.
						SaveStateValue(m_INITLOAD, false);
					}
					if (VContext.Session[SessionApplTypeKey] != null){
						int apTypeKey = (int)VContext.Session[SessionApplTypeKey];
						// Keys of 1 or less add nothing; a stored key of 5 adds ApplicationTypeKey
						// Equal 5.
						if (apTypeKey > 1)
							wheres.Add(new IDOperativeByCommonID("CDR.Planning", "StatusCodeLink.PlanTypeKey.ApplicationTypeKey",
								ComparisonOperator.Equal, apTypeKey));
					}
					// The effective date must be set and on or before today. The two conditions
					// are grouped in a nested collection built with Concatinator.OR and
					// Concatinator.AND.
					DBOperativeCollection serviceEffAND = new DBOperativeCollection();
					serviceEffAND.Add(new IDOperativeByCommonID("CDR.Planning", "StatusCodeLink.StatusCode.EffectiveDate", ComparisonOperator.IsNot, "null"));
					serviceEffAND.Add(new IDOperativeByCommonID("CDR.Planning", "StatusCodeLink.StatusCode.EffectiveDate", ComparisonOperator.LessEqual, ServerApplication.GetDateToday()));
					wheres.Add(new IDOpNestCollection(serviceEffAND, Concatinator.OR, Concatinator.AND));

					DBOperativeCollection serviceExpAND = new DBOperativeCollection();
					serviceExpAND.Add(new IDOperativeByCommonID("CDR.Planning", "StatusCodeLink.StatusCode.ExpireDate", ComparisonOperator.IsNot, "null"));
					// A code that expires today fails the Greater test and is excluded.
					serviceExpAND.Add(new IDOperativeByCommonID("CDR.Planning", "StatusCodeLink.StatusCode.ExpireDate", ComparisonOperator.Greater, ServerApplication.GetDateToday()));
					wheres.Add(new IDOpNestCollection(serviceExpAND, Concatinator.OR, Concatinator.AND));	
			
					wheres.Add(new IDOperativeByCommonID("CDR.Planning", "StatusCodeLink.StatusCode.Code", ComparisonOperator.NotEqual, " "));

				}
				res = base.PerformSearch(wheres, substitute);
			}
			return res;
		}
	}

}
