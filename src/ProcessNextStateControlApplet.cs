using System;
using System.Collections.Generic;
using System.Text;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR.Common.Address;
using Welririx.CDR.Common.Applet;
using Permits = Welririx.CDR.Common.Applet.Permits;
using Welririx.CDR.Common.Search;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;
using System.Data.SqlClient;

namespace Welririx.CDR.Planning
{
  /// <summary>
  /// This class provides the configuration page for the Planning Application next state batch task.
  /// </summary>
  public class ProcessNextStateControlApplet : ContainedVisualApplet, Welririx.Core.BatchProcessing.ITaskApplet
   {

      private string m_strCallersUCCID;

      private string m_NextStateConfigPageName = "ProcessNextStateControl.ascx";
      /// <summary>
      /// Starts as a new config, so SetDefaultValues stores one in state even before any TaskConfig
      /// is supplied.
      /// </summary>
      private PlanningApplicationNextStateBatchConfig m_NextStateConfig = new PlanningApplicationNextStateBatchConfig();

      ///<summary>
      /// Error codes returned when a configured value is invalid
      ///</summary>
      public int m_nInvalidPriority = 100;
      /// <summary>
      /// Like the priority code above, these become the Result code when a lookup finds no matching
      /// record: 200 for work type, 300 for application type.
      /// </summary>
      public int m_nInvalidWorkType = 200;
      public int m_nInvalidApplType = 300;

      ///<summary>
      /// Constructor for this applet.
      ///</summary>
      public ProcessNextStateControlApplet() : base()
      {
      }

      ///<summary>
      /// Contains the URL string for the generated popup
      ///</summary>
      protected string SessionPopupSource
      {
         // Keyed per applet instance, so instances sharing a session keep separate entries. For
         // instance id "abc" the key is "abc_SOURCE".
         get { return VContext.InstanceId + "_SOURCE"; }
      }

      ///<summary>
      /// Defines page path for the UCC.
      ///</summary>
      protected override string PageUrl
      {
         get
         {
            return PagePath + "/" + m_NextStateConfigPageName;
         }
      }

      /// <summary>
      /// Serializes and deserializes the PlanningApplicationNextStateBatchConfig object exchanged with UserTaskMaintenanceApplet
      /// </summary>
      public string TaskConfig
      {
         get
         {
            System.Xml.Serialization.XmlSerializer Ser
               = new System.Xml.Serialization.XmlSerializer(typeof(PlanningApplicationNextStateBatchConfig));
            StringBuilder Text = new StringBuilder();
            System.IO.StringWriter Writer = new System.IO.StringWriter(Text);
            // The field is refreshed from state. When no config is stored, an empty string is
            // returned.
            m_NextStateConfig = (PlanningApplicationNextStateBatchConfig)GetStateValue("ConfigData");
            if (m_NextStateConfig != null)
            {
               Ser.Serialize(Writer, m_NextStateConfig);
            }

            return Text.ToString();
         }
         set
         {
            System.Xml.Serialization.XmlSerializer Ser
               = new System.Xml.Serialization.XmlSerializer(typeof(PlanningApplicationNextStateBatchConfig));
            System.IO.StringReader Reader = null;
            // value must not be null. An empty string keeps the current config, which is still
            // saved back to state below.
            if (value.Length > 0)
            {
               Reader = new System.IO.StringReader(value);
               m_NextStateConfig = (PlanningApplicationNextStateBatchConfig) Ser.Deserialize(Reader);
            }

            this.SaveStateValue("ConfigData", m_NextStateConfig);
         }
      }


      /// <summary>
      /// Return Page name
      /// </summary>
      public string TaskConfigPageName
      {
         get
         {
            return m_NextStateConfigPageName;
         }
      }

      /// <summary>
      /// Cleans up state variables.
      /// </summary>
      protected override void CleanUpStateSettings()
      {
         base.CleanUpStateSettings();

         ClearStateValue("ConfigData");

         // The session entry is per instance, so it is removed together with the rest of this
         // applet's state.
         VContext.Session.Remove(SessionPopupSource);
      }

      /// <summary>
      /// This method sets default values for <c>EditBox</c>es and other controls. It is always 
      /// called at the end of SetDefaultValues() and CopyFromLogic()
      /// </summary>
      /// <returns>result of the operation</returns>
      protected override Result SetDefaultValues()
      {
         Result r = Result.Success;

         r = base.SetDefaultValues();

         if (m_NextStateConfig != null)
         {
            this.SaveStateValue("ConfigData", m_NextStateConfig);
         }

         return r;
      }
      /// <summary>
      /// Performs initial page setup.
      /// </summary>
      /// <returns>result of the operation</returns>
      protected override Result InitialLoad()
      {
         Result r = Result.Success;

         if (m_NextStateConfig != null)
         {
            r = SetFieldValues();
         }

         return r;
      }

      /// <summary>
      /// Initializes the Applet to the specified state.
      /// </summary>
      /// <param name="key">Key object</param>
      /// <param name="ucc">UserControlContainer which contains this Applet's UI.</param>
      /// <returns>result of the operation</returns>
      public override Result InitViewEx(object key, UserControlContainer ucc)
      {
         Result r = Result.Success;

         r = base.InitViewEx(key, ucc);

         m_strCallersUCCID = ucc.UniqueID;

         if (r.IsSuccess)
         {
            // Only a non-empty string key is taken as serialized config. Other keys go only to the
            // base, and a failed base call leaves the config untouched.
            if (key != null && key is string && key.ToString().Length > 0)
            {
               TaskConfig = (string) key;
            }
         }

         return r;
      }

      /// <summary>
      /// Initializes the Applet to the specified state with id and task data.
      /// Called from the UserTaskMaintenance.
      /// </summary>
      /// <param name="key">Key object</param>
      /// <param name="id">UserControl ID</param>
      /// <param name="sConfig">Task Config</param>
      /// <returns>result of the operation</returns>
      public Result InitViewEx(object key, string id, string sConfig)
      {
         Result r = Result.Success;

         // With a null sConfig the caller id and the config are left as they were, and the base
         // call below still runs. Here the config is loaded before the base call, the reverse of
         // the other overload.
         if (sConfig != null)
         {
            m_strCallersUCCID = id;

            if (r.IsSuccess)
            {
               if (sConfig != null)
               {
                  TaskConfig = sConfig;
               }
            }
         }

         if (r.IsSuccess)
         {
            r = base.InitViewEx(key, id);
         }

         return r;
      }

      /// <summary>
      /// Init View Extension called from UserTaskMaintenance
      /// </summary>
      /// <param name="p_Key">Key</param>
      /// <param name="p_Id">Id</param>
      /// <param name="p_sConfig">Configuration</param>
      /// <param name="taskKey">Task Key</param>
      /// <returns>result</returns>
      public Result InitViewEx(object p_Key, string p_Id, string p_sConfig, int taskKey)
      {
         return InitViewEx(p_Key, p_Id, p_sConfig);
      }

      /// <summary>
      /// Invoke page field validation methods (to be called before OnOk)
      /// </summary>
      /// <returns>result of the operation</returns>
      public override Result OnValidate()
      {
         Result r = Result.Success;

         if (ValidatePageControls())
         {
            r = GetFieldValues();
         }
         else
         {
            // Failed page validation returns code 0 with no message and skips GetFieldValues, so
            // the stored config is unchanged.
            r = new Result(0, ResultSeverity.Error, string.Empty);
         }

         return r;
      }



      /// <summary>
      /// Validate Application Type
      /// </summary>
      /// <param name="dataValues">values to validate</param>
      /// <returns>result of validation</returns>
      private Result ValidateApplicationType(PlanningApplicationNextStateBatchConfig dataValues)
      {
         
         Result r = Result.Success;

         // Null, empty or single-space values mean no filter and pass without a lookup.
         if (dataValues.ApplicationType != null
            && dataValues.ApplicationType.Length > 0
            && dataValues.ApplicationType.CompareTo(" ") != 0)
         {
            IApplicationType badComp = (IApplicationType) ServerApplication.NewComponent("Welririx.CDR.Planning.ApplicationType", null, CurrentUser);

            if (badComp != null)
            {
               badComp.ApplicationType = dataValues.ApplicationType;
               r = ((IComponent)badComp).LoadByID();

               // A missing record comes back as success with no data, and only that case becomes
               // the error below. Other load failures are returned as they are.
               if (r.IsSuccess && r.IsNoDataFound)
               {
                  string strM = "";
                  LoadLocalString(ref strM, "InvalidApplType");
                  r = new Result(m_nInvalidApplType, ResultSeverity.Error, strM);
               }
            }
         }

         return r;
      }
      /// <summary>
      /// Validate Work Type
      /// </summary>
      /// <param name="dataValues">values to validate</param>
      /// <returns>result of validation</returns>
      private Result ValidateWorkType(PlanningApplicationNextStateBatchConfig dataValues)
      {
        
         Result r = Result.Success;

         if (dataValues.WorkType != null
            && dataValues.WorkType.Length > 0
            && dataValues.WorkType.CompareTo(" ") != 0)
         {
            IWorkType badComp = (IWorkType) ServerApplication.NewComponent("Welririx.CDR.Planning.WorkType", null, CurrentUser);

            if (badComp != null)
            {
               badComp.Code = dataValues.WorkType;
               r = badComp.Load();

               if (r.IsSuccess && r.IsNoDataFound)
               {
                  string strM = "";
                  LoadLocalString(ref strM, "InvalidWorkType");
                  r = new Result(m_nInvalidWorkType, ResultSeverity.Error, strM);
               }
            }
         }

         return r;
      }
      /// <summary>
      /// Validate Priority
      /// </summary>
      /// <param name="dataValues">values to validate</param>
      /// <returns>result of validation</returns>
      private Result ValidatePriority(PlanningApplicationNextStateBatchConfig dataValues)
      {
         
         Result r = Result.Success;

         if (dataValues.Priority != null
            && dataValues.Priority.Length > 0
            && dataValues.Priority.CompareTo(" ") != 0)
         {
            IPriority badComp = (IPriority) ServerApplication.NewComponent("Welririx.CDR.Planning.Priority", null, CurrentUser);

            if (badComp != null)
            {
               badComp.Code = dataValues.Priority;
               r = badComp.Load();

               if (r.IsSuccess && r.IsNoDataFound)
               {
                  string strM = "";
                  LoadLocalString(ref strM, "InvalidPriority");
                  r = new Result(m_nInvalidPriority, ResultSeverity.Error, strM);
               }
            }
         }

         return r;
      }
      /// <summary>
      /// Validate data values 
      /// </summary>
      /// <param name="dataValues">values to validate</param>
      /// <returns>result of validation</returns>
      private Result ValidateValues(PlanningApplicationNextStateBatchConfig dataValues)
      {
         Result r = Result.Success;

         // Checks run in the order application type, work type, priority and stop at the first
         // failure, so only one error is reported.
         r = ValidateApplicationType(dataValues);

         if (r.IsSuccess)
         {
            r += ValidateWorkType(dataValues);
         }

         if (r.IsSuccess)
         {
            r += ValidatePriority(dataValues);
         }

         return r;
      }


      
      /// <summary>
      /// Reads the control values into the task configuration and validates them
      /// </summary>
      /// <returns>result of the operation</returns>
      private Result GetFieldValues()
      {

         Result r = Result.Success;

         // Values are written into the config held in state, not into a fresh one. With nothing
         // stored, no control is read and Success is returned.
         m_NextStateConfig = (PlanningApplicationNextStateBatchConfig) GetStateValue("ConfigData");

         if (m_NextStateConfig != null)
         {
            m_NextStateConfig.ApplicationType = GetControlValue(GetDecoratedName("ebApplType")).ToString();
            m_NextStateConfig.WorkType = GetControlValue(GetDecoratedName("ebWorkType")).ToString();
            m_NextStateConfig.Priority = GetControlValue(GetDecoratedName("ebPriority")).ToString();
            // The record count control must yield a boxed int, because this cast does not convert
            // other types.
            m_NextStateConfig.nNumOfRecsToCommit = (int) GetControlValue(GetDecoratedName("ebNumOfRec"));

            r = ValidateValues(m_NextStateConfig);
            if (r.IsSuccess)
            {
               // The config is saved back only when all three values pass.
               this.SaveStateValue("ConfigData", m_NextStateConfig);
            }

         }

         return r;

      }

      /// <summary>
      /// Gets the task configuration from state and fills controls with its values.
      /// </summary>
      /// <returns>result of the operation</returns>
      private Result SetFieldValues()
      {
         Result r = Result.Success;


         m_NextStateConfig = (PlanningApplicationNextStateBatchConfig) GetStateValue("ConfigData");

         if (m_NextStateConfig != null)
         {

            SetControlValue("ebApplType", m_NextStateConfig.ApplicationType);
            SetControlValue("ebWorkType", m_NextStateConfig.WorkType);
            SetControlValue("ebPriority", m_NextStateConfig.Priority);
            // The count is shown as text and read back as an int in GetFieldValues.
            SetControlValue("ebNumOfRec", m_NextStateConfig.nNumOfRecsToCommit.ToString());
         }

         return r;
      }

   }
}
