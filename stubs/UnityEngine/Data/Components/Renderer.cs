// Stand-in for UnityEngine's renderers and colliders: components that keep their materials, sprite, sizes and
// enabled flag; nothing is drawn and no physics runs.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] mShared = new Material[0];
        private bool mInstanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return mShared.Length > 0 ? mShared[0] : null; }
            set { mShared = new[] { value }; mInstanced = false; }
        }

        public Material material
        {
            get
            {
                Material[] all = materials;
                return all.Length > 0 ? all[0] : null;
            }
            set { sharedMaterial = value; mInstanced = true; }
        }

        // Like Unity, the first read gives this renderer its own copies of the shared materials.
        public Material[] materials
        {
            get
            {
                if (!mInstanced)
                {
                    for (int i = 0; i < mShared.Length; i++)
                    {
                        if (mShared[i] != null)
                        {
                            Material copy = new Material(mShared[i]);
                            copy.name = mShared[i].name + " (Instance)";
                            mShared[i] = copy;
                        }
                    }
                    mInstanced = true;
                }
                return (Material[])mShared.Clone();
            }
            set
            {
                mShared = value == null ? new Material[0] : (Material[])value.Clone();
                mInstanced = true;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
    }
}
