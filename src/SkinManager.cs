/*
 * Loads, scales and caches the bitmaps and colours of the current skin. Init fills a
 * name-to-folder table from two registry keys, drops cached images and builds a fresh Skin, whose
 * ControlsParam supplies layouts and options. Init must run before anything reads Parametrs.
 * GetPicture is the entry point for images: on first request LoadPicture dispatches to a loader,
 * which reads PNGs through LoadImage, scales them with ResizePicture and stores them in
 * _pictureList. Related images are loaded together, and any failure while loading ends the
 * application.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Win32;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

namespace TouchAlarm
{
    public partial class SkinManager
    {












        
































    }
}
