/*
 * Configures a progress window through setters before StartAndShow; the five-argument StartAndShow
 * takes delay, style, step size, title and message in one call, and StopAndClose ends the display.
 */
using System;
using System.Windows.Forms;

namespace Com.Garretra.Quasator.OfficeIntegration.Model {

    public interface ProgressBarWrapperIterface {

        void setStartDelay(int delayInSeconds);
        void setProgressBarStyle(ProgressBarStyle barStyle);
        void setStepSize(int stepSize);
        void setWindowTitle(String windowTitle);
        void setWindowMessage(String windowMessage);

        void StartAndShow() ;
        void StartAndShow(int delayInSeconds, ProgressBarStyle barStyle, int stepSize, String windowTitle, String windowMessage);
        void StopAndClose() ;
         
    }

 
}
