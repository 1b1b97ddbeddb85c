/*
 * Runs environment checks for the license setup, shows each result as a grid row and, on request,
 * tries to repair the failed ones. updateList rebuilds DiagnosticsPoints and the bound checkLists
 * rows from fresh checks. It runs when the dialog loads and then every 30 seconds from the timer.
 * The Fix button walks DiagnosticsPoints, so it acts only on points updateList added there. For
 * each failed check it restarts the license service, installs the vendor library, or shows a
 * message about the unreachable URL.
 */
namespace LicenseManager
{
    using LicenseLibraryProject;
    using LicenseManager.Tools;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public partial class DiagnosticsDlg : Form
    {
        public enum CHECKPOINT_TYPES
        {
            CP_LAUNCHED_AS_ADMIN = 0,
            CP_SERVICE,
            CP_VLIB,
            CP_URL,
            CP_COUNT
        }

        /// <summary>
        /// One check: type selects what RunChecks tests and what the Fix button does, and bIsOK
        /// starts false so an untested point counts as failed.
        /// </summary>
        public class DiagnosticPoint
        {
            public CHECKPOINT_TYPES type;
            public string strName { get; set; } = string.Empty;
            public bool bIsOK { get; set; } = false;
            public string strDescription { get; set; } = string.Empty;

            public DiagnosticPoint(CHECKPOINT_TYPES tp)
            {
                this.type = tp;
            }
        }

        /// <summary>
        /// Current check results in grid order; rebuilt on every refresh and read by the Fix
        /// button.
        /// </summary>
        List<DiagnosticPoint> DiagnosticsPoints { get; set; } = new List<DiagnosticPoint>();
        /// <summary>
        /// The single list instance bound to the grid; updateList clears and refills it instead of
        /// replacing it, since the binding source holds this exact object.
        /// </summary>
        public List<CheckList> checkLists { get; set; }

        public DiagnosticsDlg()
        {
            InitializeComponent();
            this.checkLists = new List<CheckList>();
            this.bindingSourceCheckList.DataSource = checkLists;

            this.dataGridView1.DataSource = bindingSourceCheckList;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The periodic refresh pauses while the fixes run and starts again after them, so
            // the next refresh shows the results after the fix.
            timer.Stop();
            for (int i = 0; i < this.DiagnosticsPoints.Count; i++)
            {
                DiagnosticPoint point = DiagnosticsPoints[i];

                if (!point.bIsOK)
                {
                    // Each failed point triggers only the action for its own type, and the calls
                    // run in turn inside the click handler.
                    if (point.type == DiagnosticsDlg.CHECKPOINT_TYPES.CP_SERVICE)
                        LicenseHelper.RestartHASPLMS();
                    if (point.type == DiagnosticsDlg.CHECKPOINT_TYPES.CP_VLIB)
                        LicenseHelper.InstallVendorLib();
                    if (point.type == DiagnosticsDlg.CHECKPOINT_TYPES.CP_URL)
                    {
                        MessageBox.Show("Access to EMS URL:  Please ask your IT administrator to allow access to this URL.");
                    }
                }
            }
            timer.Start();
        }

        private void DiagnosticsDlg_Load(object sender, EventArgs e)
        {
            updateList();
            // 30000 ms is 30 seconds; the list is built before the timer starts, so rows appear
            // without waiting for the first tick.
            this.timer.Interval = 30000;
            this.timer.Start();
        }

        private void updateList()
        {
            // Both lists are emptied first so each refresh replaces the rows instead of appending
            // to them.
            checkLists.Clear();
            DiagnosticsPoints.Clear();

            // CP_LAUNCHED_AS_ADMIN
            DiagnosticPoint launchedAsAdmin = new DiagnosticPoint(DiagnosticsDlg.CHECKPOINT_TYPES.CP_LAUNCHED_AS_ADMIN);
            launchedAsAdmin.strName = "Run As Administrator";
            launchedAsAdmin.strDescription = "Check if program ran as administrator.";
            launchedAsAdmin.bIsOK = RunChecks(ref launchedAsAdmin);

            // CP_SERVICE
            DiagnosticPoint serviceStatus = new DiagnosticPoint(DiagnosticsDlg.CHECKPOINT_TYPES.CP_SERVICE);
            serviceStatus.strName = "License Service";
            serviceStatus.strDescription = "Check if HASPLMS service is running.";
            serviceStatus.bIsOK = RunChecks(ref serviceStatus);

            // CP_VLIB
            DiagnosticPoint vlibInstalled = new DiagnosticPoint(DiagnosticsDlg.CHECKPOINT_TYPES.CP_VLIB);
            vlibInstalled.strName = "Vendor LIB";
            vlibInstalled.strDescription = "Check if Sentinel Vendor LIB is installed.";
            vlibInstalled.bIsOK = RunChecks(ref vlibInstalled);

            // CP_URL
            DiagnosticPoint urlReachable = new DiagnosticPoint(DiagnosticsDlg.CHECKPOINT_TYPES.CP_URL);
            urlReachable.strName = "Activation URL";
            urlReachable.strDescription = "Check if https://ems.vendor.example URL is reachable.";
            urlReachable.bIsOK = RunChecks(ref urlReachable);

            // The order added here is the row order in the grid and the order fixes run in.
            DiagnosticsPoints.Add(serviceStatus);
            DiagnosticsPoints.Add(vlibInstalled);
            DiagnosticsPoints.Add(urlReachable);

            for (int i = 0; i < DiagnosticsPoints.Count; i++)
            {
                CheckList item = new CheckList();
                item.Item = DiagnosticsPoints[i].strName;
                item.Status = DiagnosticsPoints[i].bIsOK ? "OK" : "No";
                item.Description = DiagnosticsPoints[i].strDescription;

                this.checkLists.Add(item);
            }

            // ResetBindings(false) tells the grid the list contents changed; without it the
            // refilled list would not be redrawn.
            this.bindingSourceCheckList.ResetBindings(false);
        }

        /// <summary>
        /// DiagnosticPoint is a class, so the check writes bIsOK on the caller's object whether or
        /// not ref is used, and the same value is returned.
        /// </summary>
        bool RunChecks(ref DiagnosticPoint point)
        {
            switch (point.type)
            {
                case CHECKPOINT_TYPES.CP_LAUNCHED_AS_ADMIN:
                    break;
                case CHECKPOINT_TYPES.CP_SERVICE:
                    point.bIsOK = LicenseHelper.IsServiceRunning();
                    break;
                case CHECKPOINT_TYPES.CP_VLIB:
                    point.bIsOK = LicenseHelper.IsVendorLibInstalled();
                    break;
                case CHECKPOINT_TYPES.CP_URL:
                    point.bIsOK = LicenseHelper.TestServerUrl();
                    break;
                default:
                    break;
            }

            return point.bIsOK;
        }

        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so every check, the URL test included,
        /// runs there each time.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            updateList();
        }
    }
}
