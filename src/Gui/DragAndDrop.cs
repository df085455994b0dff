/*
 * Runs one scene-wide drag-and-drop session and animates a copy of the dragged image. The static
 * methods pass each call to the instance set in Awake, and do nothing when no instance exists. A
 * drag takes a snapshot of the source image, clones it under this object and flies the clone
 * toward the cursor. Entering a target stores that target's drop callback and can fly the clone
 * onto the target's image; exiting sends the clone back to the cursor. On drop the stored callback
 * decides the outcome: success hides the clone at once, and failure flies it back to the source
 * while it fades out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Gui
{
    public class DragAndDrop : MonoBehaviour
    {
        /// <summary>
        /// Snapshot of an Image's look and its RectTransform geometry, used as the start, end and
        /// current keyframes of the clone's animation.
        /// </summary>
        struct ImageState
        {
            public Sprite sprite;
            public Material material;
            public Color color;

            public Vector2 pivot;
            public Vector3 position;
            public Vector3 localScale;
            public Vector2 sizeDelta;

            /// <summary>
            /// Every field is zeroed first because a struct constructor must assign all fields
            /// before it can call an instance method; a null image then leaves them all zero.
            /// </summary>
            public ImageState(Image image)
            {
                sprite = null;
                material = null;
                color = new Color();

                pivot = new Vector2();
                position = new Vector3();
                localScale = new Vector3();
                sizeDelta = new Vector2();

                MakeStateFrom(image);
            }

            /// <summary>
            /// A null or destroyed image leaves the previous snapshot untouched, which is how
            /// SetToImage(null) and TransitionToImage(null) keep the last state.
            /// </summary>
            public void MakeStateFrom(Image image)
            {
                if (!image)
                {
                    return;
                }

                sprite = image.sprite;
                material = image.material;
                color = image.color;

                var rt = image.rectTransform;

                pivot = rt.pivot;
                // World-space position, so the clone, parented elsewhere, can still be placed
                // exactly over the source or target.
                position = rt.position;
                localScale = rt.localScale; 
                sizeDelta = rt.sizeDelta;
            }

            public void ApplyTo(Image image)
            {
                if (!image)
                {
                    return;
                }

                image.sprite = sprite;
                image.material = material;
                image.color = color;

                var rt = image.rectTransform;

                rt.pivot = pivot;
                rt.position = position;
                rt.localScale = localScale;
                rt.sizeDelta = sizeDelta;
            }

            /// <summary>
            /// Blends only pivot, position, scale and size, by t in 0..1. Sprite, material and
            /// color stay as they were captured, so the clone keeps the source's look for the whole
            /// flight.
            /// </summary>
            public void SmoothStepTrans(ImageState sourceImageState, ImageState targetImageState, float t)
            {
                pivot = UnityUtils.SmoothStep(sourceImageState.pivot, targetImageState.pivot, t);
                position = UnityUtils.SmoothStep(sourceImageState.position, targetImageState.position, t);
                localScale = UnityUtils.SmoothStep(sourceImageState.localScale, targetImageState.localScale, t);
                sizeDelta = UnityUtils.SmoothStep(sourceImageState.sizeDelta, targetImageState.sizeDelta, t);
            }
        }

        /// <summary>
        /// Owns the clone Image and animates it between ImageState keyframes. Whether an animation
        /// is running is stored as the clone's active flag, not as a separate field.
        /// </summary>
        class ImageTransitioner
        {
            public ImageTransitioner(Transform transform)
            {
                m_transform = transform;
            }

            /// <summary>
            /// Creates the clone from the first non-null image it gets and reuses that clone for
            /// every later drag. Each call cancels any running animation and hides the clone; with
            /// a null image the current state is kept.
            /// </summary>
            public void SetToImage(Image image)
            {
                if (!m_imageHolder)
                {
                    if (!image)
                    {
                        return;
                    }
                    m_imageHolder = UnityEngine.Object.Instantiate(image, m_transform);
                }

                m_currentState.MakeStateFrom(image);
                m_toMouse = false;
                m_fadeOut = false;
                m_isActive = false;
                m_onImageArrivedAction = null;
            }

            /// <summary>
            /// Starts t again from wherever the clone is now, so a transition begun mid-flight
            /// continues from the current pose instead of jumping.
            /// </summary>
            private void BeginTransition()
            {
                m_sourceState = m_currentState;
                m_currentT = 0f;
                m_isActive = true;
                if (m_imageHolder)
                {
                    m_imageHolder.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                }
            }

            /// <summary>
            /// A null image cannot be a target: the target state stays stale and the clone is
            /// hidden instead of animated. The arrival callback is stored after BeginTransition and
            /// fires once, on the frame after t reaches 1.
            /// </summary>
            public void TransitionToImage(Image image, Action imageArrivedAction = null, bool fadeOut = false)
            {
                m_targetState.MakeStateFrom(image);
                m_fadeOut = fadeOut;
                m_toMouse = false;
                if (image)
                {
                    BeginTransition();
                }
                else
                {
                    m_isActive = false;
                }
                m_onImageArrivedAction = imageArrivedAction;
            }

            /// <summary>
            /// Targets the current look with a centred pivot at the cursor. UpdateTransition
            /// refreshes the position every frame so the target follows the mouse; this mode has no
            /// arrival callback.
            /// </summary>
            public void TransitionToMouse()
            {
                m_targetState = m_currentState;
                m_targetState.position = Input.mousePosition;
                m_targetState.pivot = new Vector2(0.5f, 0.5f);

                m_fadeOut = false;
                m_toMouse = true;
                BeginTransition();
                m_onImageArrivedAction = null;
            }

            /// <summary>
            /// Advances t by unscaled time, so the animation still runs when Time.timeScale is 0.
            /// With speed 5 a full transition takes about 0.2 s; at 60 fps each frame adds about
            /// 0.083.
            /// </summary>
            public void UpdateTransition(float speed = 5f)
            {
                if (!m_isActive)
                {
                    return;
                }

                // Mouse mode never finishes: t clamps at 1 and the clone stays active, pinned to
                // the cursor, until another transition replaces it.
                if (m_toMouse)
                {
                    if (m_currentT < 1.0f)
                    {
                        m_currentT += Time.unscaledDeltaTime * speed;
                    }
                    if (m_currentT > 1.0f)
                    {
                        m_currentT = 1.0f;
                    }
                    m_targetState.position = Input.mousePosition;
                }
                else
                {
                    if (m_currentT < 1.0f)
                    {
                        m_currentT += Time.unscaledDeltaTime * speed;
                        if (m_currentT > 1.0f)
                        {
                            m_currentT = 1.0f;
                        }
                    }
                    else
                    {
                        // Image mode ends one frame after t reaches 1. The final pose has already
                        // been applied, and then the callback runs once and the clone is hidden.
                        if (m_onImageArrivedAction != null)
                        {
                            m_onImageArrivedAction();
                            m_onImageArrivedAction = null;
                        }
                        m_isActive = false;
                    }
                }

                // Checked again because the branch above may have just finished the transition,
                // and a hidden clone must not be moved.
                if (!m_isActive)
                {
                    return;
                }

                m_currentState.SmoothStepTrans(m_sourceState, m_targetState, m_currentT);
                m_currentState.ApplyTo(m_imageHolder);

                if (m_fadeOut && m_imageHolder)
                {
                    // Alpha stays 1 while t is at most 0.7, because Max turns the negative ratio
                    // into 0. After that it fades: t=0.85 gives (0.85-0.7)/0.3=0.5 and alpha 0.5,
                    // and t=1 gives alpha 0.
                    var a = Mathf.SmoothStep(1f, 0f, Mathf.Max(0f, (m_currentT - 0.7f) / 0.3f));
                    m_imageHolder.color = new Color(1f, 1f, 1f, a);
                }
            }

            private Image m_imageHolder;
            private ImageState m_currentState;
            private ImageState m_sourceState;
            private ImageState m_targetState;
            private Action m_onImageArrivedAction;
            private float m_currentT;
            private bool m_toMouse;
            private bool m_fadeOut;
            /// <summary>
            /// Backed by the clone's activeSelf: it reads false whenever no clone exists, and
            /// setting it with no clone does nothing.
            /// </summary>
            private bool m_isActive
            {
                get
                {
                    return m_imageHolder && m_imageHolder.gameObject.activeSelf;
                }
                set
                {
                    if (m_imageHolder && value != m_imageHolder.gameObject.activeSelf)
                    {
                        m_imageHolder.gameObject.SetActive(value);
                    }
                }
            }
            private Transform m_transform;
        }

        /// <summary>
        /// Both report no drag while no instance is alive.
        /// </summary>
        public static bool IsDragging { get { return m_instance && m_instance.m_isDragging; } }
        public static object DraggedObject { get { return m_instance ? m_instance.m_draggedObject : null; } }

        static DragAndDrop m_instance;

        void Awake()
        {
            // The last DragAndDrop to wake becomes the instance that every static call reaches.
            m_instance = this;
            m_imageTransitioner = new ImageTransitioner(transform);
        }

        void OnDestroy()
        {
            // Cleared so that static calls and properties do nothing after destruction.
            m_instance = null;
        }

        void Update()
        {
            UpdateDraggedLocal();
        }

        public static void Drag(object contentToDrag, Image imageToDrag)
        {
            if (!m_instance)
            {
                return;
            }

            m_instance.DragLocal(contentToDrag, imageToDrag);
        }

        public static void Drop()
        {
            if (!m_instance)
            {
                return;
            }

            m_instance.DropLocal();
        }

        public static void TargetEnter(Func<object, bool> dropAction, Image imageWhereDrop, Action imageArriveAction)
        {
            if (!m_instance)
            {
                return;
            }

            m_instance.TargetEnterLocal(dropAction, imageWhereDrop, imageArriveAction);
        }

        public static void TargetExit()
        {
            if (!m_instance)
            {
                return;
            }

            m_instance.TargetExitLocal();
        }

        public static void Reset()
        {
            if (!m_instance)
            {
                return;
            }

            m_instance.ResetLocal();
        }

        /// <summary>
        /// A second Drag during an active drag is ignored. SetToImage must run before
        /// TransitionToMouse, because its snapshot is the starting pose of the flight.
        /// </summary>
        void DragLocal(object contentToDrag, Image imageToDrag)
        {
            if (m_isDragging)
            {
                return;
            }

            m_draggedObject = contentToDrag;
            m_sourceImage = imageToDrag;

            m_imageTransitioner.SetToImage(m_sourceImage);
            m_imageTransitioner.TransitionToMouse();
            m_isDragging = true;
        }

        /// <summary>
        /// Only the stored drop action decides success. With no target entered, or after
        /// TargetExit, success is false and the clone flies back to the source while fading. All
        /// drag state is cleared afterwards, whatever the outcome.
        /// </summary>
        void DropLocal()
        {
            if (!m_isDragging)
            {
                return;
            }

            bool success = false;
            if(m_dropAction != null)
            {
                success = m_dropAction(m_draggedObject);
            }
            
            if (success)
            {
                // The target accepted the content, so the clone disappears without animation.
                m_imageTransitioner.SetToImage(null);
            }
            else
            {
                m_imageTransitioner.TransitionToImage(m_sourceImage, null, true);
            }

            m_dropAction = null;
            m_sourceImage = null;
            m_targetImage = null;
            m_draggedObject = null;
            m_isDragging = false;
        }

        /// <summary>
        /// Ignored unless a drag is running. A null target image still stores the drop action but
        /// leaves the clone following the cursor.
        /// </summary>
        void TargetEnterLocal(Func<object, bool> dropAction, Image imageWhereDrop, Action imageArrivedAction)
        {
            if (!m_isDragging)
            {
                return;
            }

            m_dropAction = dropAction;
            m_targetImage = imageWhereDrop;
            if (m_targetImage)
            {
                // The arrival callback is wrapped so that it does nothing if the drag has ended
                // before the clone arrives.
                m_imageTransitioner.TransitionToImage(m_targetImage, () => { if (m_isDragging && imageArrivedAction != null) { imageArrivedAction(); } }, false);
            }
        }

        /// <summary>
        /// Reached only through m_instance, so m_instance is this object here. Clearing the drop
        /// action makes a later drop outside any target fail.
        /// </summary>
        void TargetExitLocal()
        {
            if (!m_isDragging)
            {
                return;
            }

            m_instance.m_dropAction = null;
            m_targetImage = null;
            m_imageTransitioner.TransitionToMouse();
        }

        /// <summary>
        /// Goes through the normal drop, so a stored drop action still runs. It then hides the
        /// clone at once, which cuts off any fly-back animation.
        /// </summary>
        void ResetLocal()
        {
            DropLocal();
            m_imageTransitioner.SetToImage(null);
        }

        void UpdateDraggedLocal()
        {
            m_imageTransitioner.UpdateTransition();
        }

        bool m_isDragging = false;
        /// <summary>
        /// Payload handed to the target's drop action; it is null whenever no drag is running.
        /// </summary>
        object m_draggedObject = null;

        Image m_sourceImage = null;
        Image m_targetImage = null;

        ImageTransitioner m_imageTransitioner;

        Func<object, bool> m_dropAction;
    }
}
