using UnityEngine;

public class RenderQueueSorter : MonoBehaviour
{
    public QueueGroup[] queueGroups;
    
    [System.Serializable]
    public class QueueGroup
    {
        public int queue;
        public Material[] materials;
    }
    
    // Applies each group's render queue to its materials, then removes this
    // component. If the flag is set, the component removes itself right away.
    static bool queuesSet = false;
    
    void Awake()
    {
        if ( queuesSet )
        {
            Destroy( this );
            return;
        }
        
        // A null material slot is skipped.
        for ( int i = 0 ; i < queueGroups.Length ; i++ )
        {
            QueueGroup group = queueGroups[i];
            for ( int j = 0 ; j < group.materials.Length ; j++ )
            {
                if ( group.materials[j] != null )
                {
                    // Setting renderQueue on the material changes it for every renderer that uses
                    // that material.
                    group.materials[j].renderQueue = group.queue;
                }
            }
        }
        queuesSet = true;
        
        Destroy( this );
    }
}
