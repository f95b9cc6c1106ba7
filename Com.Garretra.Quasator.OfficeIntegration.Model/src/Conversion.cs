using System;
using GARRETRA.FM.Common;
using System.Text;
using System.Resources;
using System.Reflection;

namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
	public class Conversion
	{
	  public Conversion()
    {
    }

    public static bool convert(ConversionInterface ci) 
    {
      if (ci == null) 
      {
        return false;
      }

      int codeVersion = ci.getCodeVersion();
      string codeVersionString = ci.getCodeVersionString();
      int fileVersion = ci.getFileVersion();
      string fileVersionString = ci.getFileVersionString();

      // Equal versions need no work. An older client (code below file) only shows a message and
      // returns false; a newer one runs ci.convert() and then stamps the file with the code
      // version.
      if (fileVersion == codeVersion) {
        return true;
      }
      else if (codeVersion < fileVersion) {
        // I'm an older client and the server has asked me to upgrade.
        // Note that this condition should never occur because the 
        // server should fail when talking to older than minimum 
        // clients.
        ResourceManager res = new ResourceManager("Com.Garretra.Quasator.OfficeIntegration.Model.Translate"
          , Assembly.GetExecutingAssembly());
        string msg;
        if (fileVersionString != null && fileVersionString.Length > 0 && fileVersionString.CompareTo("") != 0)
        {
          msg = String.Format(res.GetString("FMSConvertUpgradeVersion"), fileVersionString);
        }
        else 
        {
          msg = res.GetString("FMSConvertUpgradeUnknownVersion");
        }
        AppMessageBox.Show(msg, null);    
        return false;
      }
      else {
        // Otherwise I'm a newer client and I can upgrade the
        // crossings to match the server.

        if (ci.convert() == false) {
          return false;
        }

        // The version is stamped only after ci.convert() succeeds, so a failed conversion leaves
        // the old file version in place and the next load tries again.
        ci.setFileVersion(codeVersion);
        ci.setFileVersionString(codeVersionString);
        return true;
      }
    }
	}
}
