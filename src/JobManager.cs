/*
 * Lazy singleton: the first access to instance finds an existing JobManager or creates one on a
 * new GameObject. The Unity bool check also treats a destroyed instance as missing.
 */
using UnityEngine;

public class JobManager : MonoBehaviour {

    private static JobManager _instance = null;

    public static JobManager instance
    {
        get
        {
            if( !_instance )
            {
                _instance = FindObjectOfType( typeof( JobManager ) ) as JobManager;
                if( !_instance )
                {
                    GameObject obj = new GameObject( "JobManager" );
                    _instance = obj.AddComponent<JobManager>();
                }
            }
            return _instance;
        }
    }

    void OnApplicationQuit()
    {
        // release reference on exit
        _instance = null;
    }

}
