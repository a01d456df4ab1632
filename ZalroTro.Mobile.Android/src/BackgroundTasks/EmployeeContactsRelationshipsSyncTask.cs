/*
 * Fetches the emergency contact relationship types from the web service as XML, turns them into an
 * id-to-description map and stores that map as JSON in the local relationships table. It follows
 * the same AsyncTask pattern as the other tasks: a progress dialog before the work, the work on a
 * worker thread, and then either the action or a retry prompt.
 */
using System;
using System.Collections.Generic;
using Android.App;
using System.Xml;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Web.Services;
using WebService;
using ZalroTro.Mobile.Shared.DataAccess;
using ZalroTro.Mobile.Shared.Models;
using ZalroTro.Mobile.Android.Classes;
using ZalroTro.Mobile.Android.UI.Tools.Overlays;
using ZalroTro.Presentation.Mobile;
using Newtonsoft.Json;
using ZalroTro.Mobile.Android.UI.Tools;
using ZalroTro.Mobile.Shared;
using ZalroTro.Mobile.Android.Fragments;

namespace ZalroTro.Mobile.Android.BackgroundTasks
{
    public class EmployeeContactsRelationshipsSyncTask : global::Android.OS.AsyncTask
    {
        private Action action;
        private Activity activity;
        Java.Lang.Object[] parameters;
        private CustomProgressDialog progressDialog;
        private CustomMessageBox messageBox;

        public EmployeeContactsRelationshipsSyncTask(Activity context, Action _action)
        {
            activity = context;
            action = _action;
        }

        protected override Java.Lang.Object DoInBackground(params Java.Lang.Object[] @params)
        {
            parameters = @params;
            try
            {
                using (var ts = new MyTimeCardService())
                {
                    // The first three parameters are passed through as strings; a missing one
                    // throws inside the try and gives "Error".
                    string contactsRelationshipResults = ts.GetEmergencyContactRelationShips(@params[0].ToString(), @params[1].ToString(), @params[2].ToString());

                    Dictionary<int, string> relationshipsDict = new Dictionary<int, string>();
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(contactsRelationshipResults);
                    // The path is relative to the document, so it matches LookupEntity children of
                    // an ArrayOfLookupEntity root element; each of them needs Id and Description
                    // child elements.
                    XmlNodeList relationshipNodeList = doc.SelectNodes("ArrayOfLookupEntity/LookupEntity");
                    foreach (XmlNode node in relationshipNodeList)
                        relationshipsDict.Add(int.Parse(node.SelectSingleNode("Id").InnerText), node.SelectSingleNode("Description").InnerText);

                    EmergencyContactRelationship emRelationship = new EmergencyContactRelationship();
                    // Newtonsoft writes integer keys as JSON property names, so the example map
                    // becomes {"3":"X"}; an empty list still stores {}.
                    emRelationship.AvailableRelationshipsString = JsonConvert.SerializeObject(relationshipsDict);
                    DataContext.RefreshEmployeeContactsRelationshipsTable(emRelationship);
                }
                return "";
            }
            catch (Exception err)
            {
                Console.WriteLine(err);
                return "Error";
            }
        }

        protected override void OnPostExecute(Java.Lang.Object result)
        {
            base.OnPostExecute(result);
            UITools.SafelyDismissDialog(activity, progressDialog);
            if (result.ToString().StartsWith("Error"))
            {
                messageBox = new CustomMessageBox(activity, "Error", "Server Communication Error!", CustomMessageBox.MessageType.Error,
                    showCancelButton: true, showOkButton: true, showNeutralButton: false, cancelButtonText: "Cancel", okButtonText: "Try Again", allowClose: false, cancelEvent: () =>
                    {
                        activity.Finish();
                    }, okEvent: () =>
                    {
                        UITools.SafelyDismissDialog(activity, progressDialog);
                        // A new task is built for the retry because an AsyncTask instance runs
                        // only once; the saved parameters make it repeat the same request.
                        EmployeeContactsRelationshipsSyncTask task = new EmployeeContactsRelationshipsSyncTask(activity, action);
                        task.Execute(parameters);
                    }, neutralEvent: null);
                messageBox.Show();
            }
            else
            {
                action();
            }
        }
        protected override void OnPreExecute()
        {
            base.OnPreExecute();
            progressDialog = new CustomProgressDialog(activity, "Syncing Relationships...");
            progressDialog.Show();
        }
    }
}
