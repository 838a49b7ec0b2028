using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// A screen of an application's reviews or inspections (T is Review or Inspection): its view names
	/// the kind in lblKind and, where it asks for a code, lists the codes of the kind's table in lblCodes.
	/// </summary>
	public abstract class PlanActivityApplet<T> : ChildVisualApplet where T : PlanActivity, new()
	{
		protected const string m_ACTIVITY = "PlanActivity";

		protected Result Show(string view, string codeTable)
		{
			SetControlValue("lblKind", typeof(T).Name);
			// The table is the type name plus the suffix; for example, Review with "Type" gives
			// "ReviewType".
			if (codeTable != null) SetControlValue("lblCodes", PlanActivity.Codes(typeof(T).Name + codeTable));
			return SetViewPage(PagePath + "/" + view);
		}

		/// <summary>The stored one of that key; an error when there is none.</summary>
		protected Result Load(int key, out T activity)
		{
			// The key and user are set before the load, which reads by them.
			activity = new T { Key = key, User = CurrentUser };
			Result r = activity.LoadByKey();
			// Both a failed load and no data give the error; for example, key 12 of Review gives
			// "No review numbered 12.".
			return r.IsSuccess && !r.IsNoDataFound ? Result.Success : new Result(1, ResultSeverity.Error, "No " + typeof(T).Name.ToLower() + " numbered " + key + ".");
		}

		/// <summary>
		/// Closes with false, so the caller is not told to reload.
		/// </summary>
		public Result OnActivityClose() { return CloseView(false); }
	}

	/// <summary>Creates a review or inspection of the application whose number it is given; closes with (true, "Save"), on which its caller reloads.</summary>
	public abstract class CreatePlanActivityApplet<T> : PlanActivityApplet<T> where T : PlanActivity, new()
	{
		public Result InitView(string applicationNumber)
		{
			// The number is kept in state because OnCreateSave reads it from there on a later
			// request.
			SaveStateValue("ApplicationNumber", applicationNumber);
			SetControlValue("ebApplicationNumber", applicationNumber);
			// A new activity starts as scheduled for the server's today.
			CompList.Add(new T { User = CurrentUser, ScheduledDate = ServerApplication.GetDateToday() }, m_ACTIVITY);
			return Show("CreatePlanActivity.aspx", "Type");
		}

		public Result OnCreateSave()
		{
			// Invalid controls return Success, so the view stays open and nothing is created.
			if (!ValidatePageControls()) return Result.Success;
			Result r = ((T)CompList.GetByID(m_ACTIVITY)).Create((string)GetStateValue("ApplicationNumber"));
			return r.IsSuccess ? CloseView(true, "Save") : r;
		}
	}

	/// <summary>Records one result (its code, date and comments) for each of the reviews or inspections it lists; closes with true, on which the viewer reloads.</summary>
	public abstract class PlanActivityRecordResultApplet<T> : PlanActivityApplet<T> where T : PlanActivity, new()
	{
		private const string m_LIST = "PlanActivities";

		protected Result Open(params int[] keys)
		{
			// Every key is loaded before anything is listed, so the first missing key stops the
			// whole group. An empty array lists nothing.
			List<T> listed = new List<T>();
			foreach (int key in keys)
			{
				T activity;
				Result r = Load(key, out activity);
				if (!r.IsSuccess) return r;
				listed.Add(activity);
			}
			CompList.Add(listed, m_LIST);
			SetControlValue("ebResultDate", ServerApplication.GetDateToday());
			return Show("PlanActivityRecordResult.aspx", "Result");
		}

		public Result OnRecordResultSave()
		{
			if (!ValidatePageControls()) return Result.Success;
			string code = Converter.CastToString(GetControlValue("ebResultCode"));
			// An empty date field gives DateTime.MinValue.
			DateTime date = GetControlValue("ebResultDate") as DateTime? ?? DateTime.MinValue;
			// Results are recorded one by one and the first failure stops the rest; results
			// already recorded are not undone here.
			foreach (T activity in (List<T>)CompList.GetByID(m_LIST))
			{
				Result r = activity.RecordResult(code, date, Converter.CastToString(GetControlValue("hcResultComments")));
				if (!r.IsSuccess) return r;
			}
			return CloseView(true);
		}
	}

	/// <summary>Shows one review or inspection.</summary>
	public abstract class PlanActivityViewerApplet<T> : PlanActivityApplet<T> where T : PlanActivity, new()
	{
		public Result InitView(int key)
		{
			T activity;
			Result r = Load(key, out activity);
			if (!r.IsSuccess) return r;
			CompList.Add(activity, m_ACTIVITY);
			// A null code table leaves lblCodes unset.
			return Show("PlanActivityViewer.aspx", null);
		}
	}

	public class CreatePlanReviewApplet : CreatePlanActivityApplet<Review> { }

	public class CreatePlanInspectionApplet : CreatePlanActivityApplet<Inspection> { }

	/// <summary>Records the result of the review selected on the viewer's Reviews tab.</summary>
	public class PlanReviewRecordResultApplet : PlanActivityRecordResultApplet<Review>
	{
		public Result InitView(int key) { return Open(key); }
	}

	/// <summary>Records one result for the reviews selected on the viewer's Reviews tab.</summary>
	public class PlanReviewRecordResultGroupApplet : PlanActivityRecordResultApplet<Review>
	{
		public Result InitView(int[] keys) { return Open(keys); }
	}

	/// <summary>Records the result of the inspection selected on the viewer's Inspections tab.</summary>
	public class PlanInspectionRecordResultApplet : PlanActivityRecordResultApplet<Inspection>
	{
		public Result InitView(int key) { return Open(key); }
	}

	/// <summary>Records one result for the inspections selected on the viewer's Inspections tab.</summary>
	public class PlanInspectionRecordResultGroupApplet : PlanActivityRecordResultApplet<Inspection>
	{
		public Result InitView(int[] keys) { return Open(keys); }
	}

	/// <summary>A review of Check Status's reviews grid (its zoom).</summary>
	public class PlanReviewViewerApplet : PlanActivityViewerApplet<Review> { }

	/// <summary>An inspection of Check Status's inspections grid (its zoom).</summary>
	public class PlanInspectionViewerApplet : PlanActivityViewerApplet<Inspection> { }
}
