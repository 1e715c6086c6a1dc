/*
 * Describes one timed element: its z-order, position, size, opacity, start and end times,
 * material, special effect and tween animation. Most setters raise Global.OnProjectChanged only
 * when the value actually changes, while the ESpecialEffect setter raises it on every assignment.
 * Location, Size, Bounds and Duration are worked out from the stored fields on each read.
 * Assigning a TweenAnimation links that animation back to this key frame, which seeds the
 * animation's start frame from this frame's geometry.
 */
using System;
using System.Drawing;

namespace GlobalPublic
{
    [Serializable]
    public class EKeyFrame
    {
        /// <summary>
        /// Opacity starts at 255 and the other values start at 0. Nothing here clamps or checks any
        /// of them.
        /// </summary>
        private int zIndex, x, y, width, height, opacity = 255;
        private int startTime, endTime;
        private EMaterial material;
        private ESpecialEffect eSpecialEffect;
        /// <summary>
        /// This field is protected, so subclasses can write it directly. Doing so skips the
        /// back-link and the change notification that the TweenAnimation property performs.
        /// </summary>
        protected ETweenAnimation tweenAnimation;

        /// <summary>
        /// The geometry and time properties are virtual. An override that does not call base will
        /// not raise the project-changed notification.
        /// </summary>
        public virtual int ZIndex
        {
            get
            {
                return zIndex;
            }
            set
            {
                if (this.zIndex != value)
                {
                    this.zIndex = value;
                    Global.OnProjectChanged();
                }
            }
        }

        public virtual int X
        {
            get
            {
                return x;
            }
            set
            {
                if (this.x != value)
                {
                    this.x = value;
                    Global.OnProjectChanged();
                }
            }
        }

        public virtual int Y
        {
            get
            {
                return y;
            }
            set
            {
                if (this.y != value)
                {
                    this.y = value;
                    Global.OnProjectChanged();
                }
            }
        }

        public virtual int Width
        {
            get
            {
                return width;
            }
            set
            {
                if (this.width != value)
                {
                    this.width = value;
                    Global.OnProjectChanged();
                }
            }
        }

        public virtual int Height
        {
            get
            {
                return height;
            }
            set
            {
                if (this.height != value)
                {
                    this.height = value;
                    Global.OnProjectChanged();
                }

            }
        }

        public virtual int Opacity {
            get {
                return this.opacity;
            }
            set {
                if (this.opacity != value) {
                    this.opacity = value;
                    Global.OnProjectChanged();
                }
            }
        }

        public virtual int StartTime
        {
            get
            {
                return startTime; 
            }
            set
            {
                if (this.startTime != value)
                {
                    this.startTime = value;
                    Global.OnProjectChanged();
                }
            }
        }

        public virtual int EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                if (this.endTime != value)
                {
                    this.endTime = value;
                    Global.OnProjectChanged();
                }
            }
        }

        /// <summary>
        /// Calculated on each read, not stored. For example, StartTime 1000 and EndTime 3500 give
        /// 2500. Nothing keeps EndTime after StartTime, so the result can be negative.
        /// </summary>
        public int Duration
        {
            get
            {
                return EndTime - StartTime;
            }
        }

        public virtual EMaterial Material
        {
            get
            {
                return material;
            }
            set
            {
                // For a class, != compares references unless EMaterial overloads the operator.
                // Assigning an equal but distinct object therefore still counts as a change.
                if (this.material != value)
                {
                    this.material = value;
                    Global.OnProjectChanged();
                } 
            }
        }



        public ESpecialEffect ESpecialEffect
        {
            get { return eSpecialEffect; }
            // Unlike the other setters, this one notifies even when the same effect is assigned
            // again.
            set {
                this.eSpecialEffect = value;
                Global.OnProjectChanged();
            }
        }

        public virtual ETweenAnimation TweenAnimation
        {
            get
            {
                return tweenAnimation;
            }
            set
            {
                if (this.tweenAnimation != value)
                {
                    this.tweenAnimation = value;
                    if (this.tweenAnimation != null)
                    {
                        // Setting the animation's KeyFrame copies the current X, Y, Width, Height
                        // and Opacity into its start frame. Set those values before attaching the
                        // animation if the start frame should reflect them. That setter also
                        // raises its own project-changed notification, so one assignment here
                        // notifies twice.
                        this.tweenAnimation.KeyFrame = this;
                    }
                    Global.OnProjectChanged();
                }
            }
        }

        public Point Location
        {
            get
            {
                return new Point(X, Y);
            }
        }

        public Size Size
        {
            get
            {
                return new Size(Width, Height);
            }
        }

        /// <summary>
        /// For example, X=10, Y=20, Width=100 and Height=50 give a rectangle from (10,20) to
        /// (110,70).
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return new Rectangle(this.Location, this.Size);
            }
        }
    }
}
