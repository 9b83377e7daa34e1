using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu button handlers; each click method currently does nothing.
/// </summary>
public class UI_Script : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Play_Click()
    {
        
    }

	public void HowToPlay_Click()
	{
		
	}

    public void Credits_Click()
    {
        
    }

    public void Sound_Click()
    {
        
    }
}
