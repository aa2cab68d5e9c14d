/*
 * Asset for one collectable photo, holding the full image and a cutout sprite; PhotoSelection
 * shows the cutout.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Forgotten
{
    public class PhotoDefinition : SerializedScriptableObject
    {
        [SerializeField]
        private Sprite fullPhoto;

        [SerializeField] 
        private Sprite cutout; 

        public Sprite FullPhoto => fullPhoto;
        public Sprite Cutout => cutout;
    }
}
