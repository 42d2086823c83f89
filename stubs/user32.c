/*
 * Stand-in for the one user32.dll call the launcher makes (DisplayResolution in src/LauncherUi.cs), for Mono off
 * Windows: EnumDisplaySettings reports the current size of the X display. Built into libuser32.so by the project.
 */
#include <X11/Xlib.h>

/* Mirrors DisplayResolution.DevMode's fields in order, as far as dmPelsHeight. */
struct DevMode
{
    char dmDeviceName[32];
    short dmSpecVersion;
    short dmDriverVersion;
    short dmSize;
    short dmDriverExtra;
    int dmFields;
    int dmPositionX;
    int dmPositionY;
    int dmDisplayOrientation;
    int dmDisplayFixedOutput;
    short dmColor;
    short dmDuplex;
    short dmYResolution;
    short dmTTOption;
    short dmCollate;
    char dmFormName[32];
    short dmLogPixels;
    int dmBitsPerPel;
    int dmPelsWidth;
    int dmPelsHeight;
};

int EnumDisplaySettings(const char *deviceName, int modeNum, struct DevMode *devMode)
{
    Display *display = XOpenDisplay(NULL);
    if (display == NULL)
    {
        return 0;
    }
    int screen = DefaultScreen(display);
    devMode->dmPelsWidth = DisplayWidth(display, screen);
    devMode->dmPelsHeight = DisplayHeight(display, screen);
    XCloseDisplay(display);
    return 1;
}
