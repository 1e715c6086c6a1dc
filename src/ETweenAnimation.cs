/*
 * Holds the animation of one key frame: a start frame that mirrors the key frame, plus an ordered
 * collection of further tween frames. The collection points each added or inserted frame at this
 * animation. It raises Global.OnProjectChanged after every add, insert, remove and clear. The key
 * frame link is normally made by EKeyFrame.TweenAnimation, which calls the KeyFrame setter here.
 */
using System;
using System.Collections.Generic;

namespace GlobalPublic
{
    [Serializable]
    public class ETweenAnimation
    {
        EKeyFrame keyFrame;
        StartETweenFrame startTweenFrame;
        ETweenFrameCollection tweenFrames;

        public StartETweenFrame StartTweenFrame
        {
            get { return startTweenFrame; }
        }

        public ETweenFrameCollection TweenFrames
        {
            get { return tweenFrames; }
        }

        public EKeyFrame KeyFrame
        {
            get
            {
                return keyFrame;
            }
            // The key frame's geometry and opacity are copied once, when the link is made. Later
            // edits to the key frame do not reach the start frame, though its time still does
            // through TimePoint.
            set
            {
                if (this.keyFrame != value)
                {
                    this.keyFrame = value;
                    if (this.keyFrame != null)
                    {
                        this.startTweenFrame.X = keyFrame.X;
                        this.startTweenFrame.Y = keyFrame.Y;
                        this.startTweenFrame.Width = keyFrame.Width;
                        this.startTweenFrame.Height = keyFrame.Height;
                        this.startTweenFrame.Opacity = keyFrame.Opacity;
                    }
                    Global.OnProjectChanged();
                }
            }
        }


        public ETweenAnimation()
        {
            this.tweenFrames = new ETweenFrameCollection(this);

            // The start frame is created here, so it is never null when the KeyFrame setter writes
            // into it.
            this.startTweenFrame = new StartETweenFrame() { TweenAnimation = this };
        }

        [Serializable]
        public class StartETweenFrame : ETweenFrame
        {
            /// <summary>
            /// Reads the key frame's StartTime on every access, so the value follows later changes.
            /// It throws if no key frame has been linked yet.
            /// </summary>
            public override int TimePoint
            {
                get
                {
                    return TweenAnimation.KeyFrame.StartTime;
                }
            }
        }

        [Serializable]
        public class ETweenFrameCollection : ItemCollection<ETweenAnimation, ETweenFrame>
        {
            public ETweenFrameCollection(ETweenAnimation owner)
                : base(owner)
            {

            }

            public override int Add(ETweenFrame item)
            {
                // The frame is linked to its owner before base.Add runs. The method returns
                // whatever base.Add returns.
                item.TweenAnimation = owner;

                var result = base.Add(item);

                Global.OnProjectChanged();

                return result;
            }

            public override void Insert(int index, ETweenFrame value)
            {
                value.TweenAnimation = owner;

                base.Insert(index, value);

                Global.OnProjectChanged();
            }

            public override void Remove(ETweenFrame value)
            {
                // The removed frame keeps its TweenAnimation reference to this animation.
                base.Remove(value);

                Global.OnProjectChanged();
            }

            public override void Clear()
            {
                base.Clear();
                
                Global.OnProjectChanged();
            }
        }
    }
}
