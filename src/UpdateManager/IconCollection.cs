/*
 * Loads the tray and module-list icons from resources and cuts the downloading animation strip
 * into one icon per frame. Dispose frees the three single icons and every frame, and empties the
 * frame list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using UpdateManager.Properties;

namespace UpdateManager
{
    /// <summary>
    /// タスクトレイとモジュール一覧のアイコン
    /// </summary>
    public class IconCollection : IDisposable
    {
        /// <summary>
        /// The downloading animation is one bitmap of this many square frames side by side.
        /// </summary>
        private const int ANIMATION_FRAME_COUNT = 16;

        public Icon PauseIcon { get; private set; }
        public Icon SuccessIcon { get; private set; }
        public Icon ErrorIcon { get; private set; }
        public List<Icon> AnimIcon { get; private set; }

        public IconCollection()
        {
            PauseIcon = Resources.Icon_Pause;
            SuccessIcon = Resources.Icon_Success;
            ErrorIcon = Resources.Icon_Error;
            AnimIcon = new List<Icon>();
            using (Bitmap frames = Resources.Anim_Downloading)
            {
                // Each frame is as wide as the strip is high, so frame i starts at x = i * size;
                // with a 32-pixel-high strip, frame 3 starts at x = 96.
                int size = frames.Height;
                // The strip must be at least ANIMATION_FRAME_COUNT frames wide, or Clone throws on
                // a rectangle outside the bitmap.
                for (int i = 0; i < ANIMATION_FRAME_COUNT; i++)
                {
                    using (Bitmap frame = frames.Clone(new Rectangle(i * size, 0, size, size), frames.PixelFormat))
                    {
                        AnimIcon.Add(Icon.FromHandle(frame.GetHicon()));
                    }
                }
            }
        }

        public void Dispose()
        {
            PauseIcon.Dispose();
            SuccessIcon.Dispose();
            ErrorIcon.Dispose();
            foreach (Icon icon in AnimIcon)
            {
                icon.Dispose();
            }
            AnimIcon.Clear();
        }
    }
}
