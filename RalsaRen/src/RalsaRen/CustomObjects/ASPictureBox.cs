/*
 * Picture box button that shows a hover image by rewriting its image path. Entering the control
 * swaps the segment "_{theme}" for "_hover_{theme}", and leaving swaps it back. While Selected is
 * set, the hover variant stays in place. With theme "dark", "img\home_dark.png" becomes
 * "img\home_hover_dark.png". The theme name is read from UIUtil at each swap, so it must match the
 * name used to build the path.
 */
using System;
using System.Windows.Forms;

namespace RalsaRen.CustomObjects
{
    class ASPictureBox : PictureBox
    {
        private bool _selected;

        public ASPictureBox() 
        {
            // Loads synchronously, so the swapped image appears as soon as ImageLocation changes.
            this.WaitOnLoad = true;
            this.Cursor = Cursors.Hand;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // A selected box already shows its hover image and must not change on mouse movement.
            if(!_selected && this.ImageLocation != null)
            {
                this.ImageLocation = this.ImageLocation.Replace(string.Format("_{0}", UIUtil.GetCurrentThemeName()), string.Format("_hover_{0}", UIUtil.GetCurrentThemeName()));
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (!_selected && this.ImageLocation != null)
            {
                this.ImageLocation = this.ImageLocation.Replace(string.Format("_hover_{0}", UIUtil.GetCurrentThemeName()), string.Format("_{0}", UIUtil.GetCurrentThemeName()));
            }
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
                if (this.ImageLocation != null)
                {
                    // Adds the hover segment only if none is present, so selecting twice does not
                    // add it twice.
                    if (_selected && this.ImageLocation.IndexOf("_hover") < 0)
                    {
                        this.ImageLocation = this.ImageLocation.Replace(string.Format("_{0}", UIUtil.GetCurrentThemeName()), string.Format("_hover_{0}", UIUtil.GetCurrentThemeName()));
                    } 
                    else if(!_selected && this.ImageLocation.IndexOf("_hover") > 0)
                    {
                        this.ImageLocation = this.ImageLocation.Replace(string.Format("_hover_{0}", UIUtil.GetCurrentThemeName()), string.Format("_{0}", UIUtil.GetCurrentThemeName()));     
                    }
                }
            }
        }
    }
}
