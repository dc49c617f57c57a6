/*
 * Shows a numbered button icon while active and destroys the object once deactivated.
 */
using UnityEngine;

public class button3DController : externalActivationInterface
{

	public int button;
	public override void setActive (bool active)
	{
		base.setActive(active);
		// The texture name pads the number to two digits, e.g. button 3 loads btn03. It changes
		// the shared material, so every renderer using that material is affected.
		GetComponent<Renderer>().sharedMaterial.mainTexture=(Texture)Resources.Load("interface/buttons/btn"+button.ToString("00"));
		GetComponent<Renderer>().enabled=this.active;

        if (!this.active)
        {
            Destroy(this.gameObject);
        }
	}

}
