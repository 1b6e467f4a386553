/*
 * Highlights one object at a time with an Outline component. Setting Thing clears the previous
 * object's outline with a clear color and zero width, then outlines the new one with the
 * configured color and width. SetOutline feeds it from an IInteractible and treats objects tagged
 * Enemy as nothing. Outline reuses an existing component, adds one where a Renderer and MeshFilter
 * are both present, or otherwise recurses into the children.
 */
using UnityEngine;

namespace Survival.Helpers
{
    public class Outliner
    {
        private Color _color;
        private float _width;
        private GameObject _thing;

        public Outliner(Color color, float width)
        {
            _color = color;
            _width = width;
        }

        public GameObject Thing
        {
            set
            {
                // Setting the same object again does nothing, so its outline is not cleared and
                // redrawn.
                if (value == _thing) return;
                
                Outline(_thing, Color.clear, 0f);
                _thing = value;
                Outline(_thing, _color, _width);
            }
        }

        public void SetOutline(object thing)
        {
            var subject = (thing is IInteractible interactible) ? interactible.Subject : null;
            Thing = (subject && subject.tag.Equals("Enemy")) ? null : subject;            
        }

        private static void Outline(GameObject thing, Color color, float width)
        {
            if (thing == null) return;
            var outliner = thing.GetComponent<Outline>();
            if (outliner)
            {
                outliner.OutlineColor = color;
                outliner.OutlineWidth = width;
                return;
            }
            var renderer = thing.GetComponent<Renderer>();
            var meshFilter = thing.GetComponent<MeshFilter>();
            if (renderer && meshFilter)
            {
                thing.AddComponent<Outline>();
                // This recursive call now finds the newly added component and sets its color and
                // width.
                Outline(thing, color, width);
            }
            else
            {
                for (int i = 0; i < thing.transform.childCount; i++)
                {
                    Outline(thing.transform.GetChild(i).gameObject, color, width);
                }
            }
        }
    }
}
