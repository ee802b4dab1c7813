/*
 * Creates one Material per shader name on first request and returns the cached one after that.
 * Dispose destroys every cached material and empties the cache, after which Get builds fresh ones.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        private Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                {
                    // A missing shader throws and caches nothing, so the next Get searches for it
                    // again.
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }

                // Named from the text after the last slash, so "Hidden/Post FX/Bloom" gives
                // "PostFX - Bloom"; with no slash, LastIndexOf is -1 and the whole name is kept.
                // DontSave keeps the material out of saved scenes, so Dispose must destroy it.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            var enumerator = m_Materials.GetEnumerator();
            while(enumerator.MoveNext())
            {
                var mat = enumerator.Current.Value;
                GraphicsUtils.Destroy(mat);
            }

            m_Materials.Clear();
        }
    }
}
