/*
 * Lets a job report progress as a double. The exact value stays readable through
 * GetExactPercentage, while a rounded whole percent goes to the base worker and straight to the
 * owning ProgressForm's handler; pending window messages are then pumped.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanbeRio
{

    public class BackgroundWorkerF : BackgroundWorker
    {
        private double m_totalPercentage;
        private ProgressForm m_parentForm = null;

        public BackgroundWorkerF(ProgressForm parentForm)
        {
            m_parentForm = parentForm;
        }

        public void ReportProgress(double percentageProgress)
        {
            try
            {
                m_totalPercentage = percentageProgress;
                // Convert.ToInt16 rounds halves to even, so 42.5 gives 42 and 43.5 gives 44; any
                // error here is caught below.
                Int32 currentPercentage = Convert.ToInt16(m_totalPercentage);
                ProgressChangedEventArgs progressEventArg =
                    new ProgressChangedEventArgs(currentPercentage, null);
                base.ReportProgress(currentPercentage);
                m_parentForm._bgWorker_ProgressChanged(null, progressEventArg);
            }
            catch
            {
            }
            Application.DoEvents();
        }

        public double GetExactPercentage()
        {
            return m_totalPercentage;
        }
    }
}
