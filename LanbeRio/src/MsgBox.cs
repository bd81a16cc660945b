using System;
using System.Windows.Forms;
using System.Configuration;

namespace LanbeRio
{
    /// <summary>
    /// A MessageBox for errorMessages handling. Which fetches the error message based on errorcode.
    /// </summary>
    public class MsgBox
    {
        public static DialogResult Show(string errorMessage, MessageBoxIcon mi)
        {
            DialogResult result = DialogResult.OK;
            string _captiontext = GetCaptionText(errorMessage);
            //Getting only description from the errormessage specified in the error message configurator.
            errorMessage = GetErrorCodeAndMessage(errorMessage);
            switch (mi)
            {
                case MessageBoxIcon.Hand:
                    // In case of errors, show a warning error message. Only color gets change.
                    result = MessageBox.Show(errorMessage, _captiontext, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    break;
                case MessageBoxIcon.Exclamation:
                    //Mainly used as a warning messages. Only color gets change.
                    result = MessageBox.Show(errorMessage, _captiontext, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    break;
                case MessageBoxIcon.Asterisk:
                    //It is used for information messages. Only color gets change.
                    result = MessageBox.Show(errorMessage, _captiontext, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    break;
                case MessageBoxIcon.Question:
                    //Confirmation messages are to ask through message box like Yes No.
                    result = MessageBox.Show(errorMessage, _captiontext, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    break;
                // None is not shown without an icon; it gives a Yes/No/Cancel question dialog.
                case MessageBoxIcon.None:
                    result = MessageBox.Show(errorMessage, _captiontext, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                    break;
                // Any other icon value shows nothing and returns OK.
                default:
                    break;
            }
            return result;
        }



        public static DialogResult Show(string errorMessage, MessageBoxIcon mi, MessageBoxButtons messageBoxButtons)
        {
            string _captiontext = GetCaptionText(errorMessage);

            errorMessage = GetErrorCodeAndMessage(errorMessage);
            // Unlike the two-argument overload, the caller's buttons and icon are passed
            // through unchanged.
            return MessageBox.Show(errorMessage, _captiontext, messageBoxButtons, mi);
        }

        internal static string GetCaptionText(string errorMessage)
        {
            string _captionText = string.Empty;

            // Messages use the form "caption;text". A semicolon at index 0 is treated as no
            // caption, so the AppName setting is used.
            if (errorMessage.IndexOf(";") > 0)
            {
                // Only the part before the first semicolon becomes the caption.
                _captionText = errorMessage.Split(';')[0];

                if (!string.IsNullOrEmpty(_captionText))
                    return _captionText;
            }
            return System.Configuration.ConfigurationManager.AppSettings["AppName"];
        }

        public static DialogResult Show(string errorMessage, MessageBoxIcon mi, bool yesNoCancelButtons)
        {
            if (yesNoCancelButtons)
            {
                DialogResult result = DialogResult.OK;
                //Getting only description from the errormessage specified in the error message configurator.
                string _captiontext = GetCaptionText(errorMessage);
                errorMessage = GetErrorCodeAndMessage(errorMessage);
                // With Yes/No/Cancel requested, only the Question icon shows a dialog; any other
                // icon shows nothing and returns OK.
                if (MessageBoxIcon.Question == mi)
                    result = MessageBox.Show(errorMessage, _captiontext, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                return result;
            }
            else
                return Show(errorMessage, mi);

        }

        internal static string GetErrorCodeAndMessage(string errorMessage)
        {
            string _errorMessage = string.Empty;
            if (errorMessage.IndexOf(";") > 0)
            {
                // Everything after the first semicolon is kept, so further semicolons stay in the
                // shown text. A message with a trailing semicolon and no caption yields an empty
                // caption and falls back to the full text's branch only when no semicolon exists.
                _errorMessage = errorMessage.Substring(errorMessage.IndexOf(';') + 1);

                if (!string.IsNullOrEmpty(_errorMessage))
                    return _errorMessage;
            }
            else if (!string.IsNullOrEmpty(errorMessage))
            {
                return errorMessage;
            }
            return _errorMessage;
        }
    }
}
