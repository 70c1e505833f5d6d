/*
 * Stand-in for the two Windows calls that frmMain makes and Mono lacks:
 * user32.dll GetIconInfo and gdi32.dll DeleteObject (mapped in App.config).
 * Under Mono an icon's handle is already a libgdiplus bitmap, which
 * Image.FromHbitmap copies, so GetIconInfo hands it back as the colour
 * bitmap and DeleteObject has nothing of its own to free.
 */
#include <stddef.h>

typedef struct
{
	int fIcon;
	int xHotspot;
	int yHotspot;
	void *hbmMask;
	void *hbmColor;
} ICONINFO;

int GetIconInfo(void *hIcon, ICONINFO *piconinfo)
{
	piconinfo->fIcon = 1;
	piconinfo->xHotspot = 0;
	piconinfo->yHotspot = 0;
	piconinfo->hbmMask = NULL;
	piconinfo->hbmColor = hIcon;
	return hIcon != NULL;
}

int DeleteObject(void *hObject)
{
	return 1;
}
