using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The heroes' walk in the credits, in metres a second.</summary>
    const float CreditsWalk = 1.5f;

    /// <summary>
    /// The credits: the onion and the broccoli walk forward (along +z) from their marks (startPosition: the first
    /// pair when the game was just completed, farther back, where the epilogue voice plays; the second when the
    /// menu opened the credits). The onion, the one walker with a collider, enters triggerCredits, which switches
    /// the music and shows the credits texts (creditsController, one after another, the last two together), and
    /// later endCredits, which stops both heroes, fades the two logos in turn, shows the legal text and the loading
    /// plane and loads "menu".
    /// </summary>
    public static void Credits()
    {
        GameObject onion = CreditsHero("ONION", new Vector3(0.5f, 0f, 0f));
        onion.AddComponent<BoxCollider>().center = new Vector3(0f, 1f, 0f);
        GameObject broccoli = CreditsHero("BROCCOLI", new Vector3(-0.5f, 0f, 0f));

        var start = new GameObject("startPosition").AddComponent<startPosition>();
        start.onion = onion;
        start.broco = broccoli;
        start.onionPos1 = Child(start.transform, "onionPos1", new Vector3(0.5f, 0f, -10f)).transform;
        start.brocoPos1 = Child(start.transform, "brocoPos1", new Vector3(-0.5f, 0f, -10f)).transform;
        start.onionPos2 = Child(start.transform, "onionPos2", new Vector3(0.5f, 0f, 0f)).transform;
        start.brocoPos2 = Child(start.transform, "brocoPos2", new Vector3(-0.5f, 0f, 0f)).transform;

        GameObject source1 = new GameObject("source1", typeof(AudioSource));
        GameObject voice = new GameObject("voice", typeof(AudioSource));
        GameObject source2 = new GameObject("source2", typeof(AudioSource));
        source2.SetActive(false);

        // The texts, hidden until their turn; each shows for 3 s and fades out in the 1.5 s before the next.
        var texts = new GameObject("creditsTexts").AddComponent<creditsController>();
        texts.texts = new List<TextMesh>();
        string[] keys = { "txtCreditosTitulo", "txtCreditosEquipo", "txtCreditosGracias", "txtCreditosFin" };
        for (int i = 0; i < keys.Length; i++)
        {
            GameObject text = Label(texts.transform, "text" + i, new Vector3(0f, i == keys.Length - 1 ? 1.5f : 2f, 4f));
            text.AddComponent<textLocalizator>().text = keys[i];
            text.SetActive(false);
            texts.texts.Add(text.GetComponent<TextMesh>());
        }
        texts.timeShowing = new List<float> { 3f, 3f, 3f, 3f };
        texts.timeSleep = new List<float> { 1.5f, 1.5f, 1.5f, 1.5f };
        texts.speedFade = 1f;
        texts.gameObject.SetActive(false);

        var startCredits = CreditsTrigger("triggerCredits", 2f).AddComponent<triggerCredits>();
        startCredits.o = texts.gameObject;
        startCredits.source1 = source1;
        startCredits.source2 = source2;
        startCredits.voice = voice;

        // Reached 16 s after the texts start, once the last of them has shown.
        var end = CreditsTrigger("endCredits", 26f).AddComponent<endCredits>();
        end.source1 = source1;
        end.source2 = source2;
        end.logo1 = new GameObject("logo1", typeof(MeshRenderer));
        end.logo2 = new GameObject("logo2", typeof(MeshRenderer));
        end.legalText = Label(null, "legalText", Vector3.zero);
        end.loadingPlane = new GameObject("loadingPlane", typeof(MeshRenderer));
        end.logo1.SetActive(false);
        end.logo2.SetActive(false);
        end.legalText.SetActive(false);
        end.loadingPlane.SetActive(false);
        end.speedFade = 1f;
        end.timeLogo1 = 4f;
        end.timeLogo2 = 4f;
        end.timeToExit = 10f;
        end.onion = onion.GetComponent<Animator>();
        end.brocoli = broccoli.GetComponent<Animator>();

        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
    }

    /// <summary>A hero of the credits: its walk carries it forward until its animator is told to stop.</summary>
    static GameObject CreditsHero(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.position = position;
        Animator anim = go.AddComponent<Animator>();
        anim.applyRootMotion = true;
        Host.SetRootMotion(anim, a => a.GetBool("stop") ? Vector3.zero : Vector3.forward * CreditsWalk);
        return go;
    }

    /// <summary>A trigger across the heroes' path at the given distance along it.</summary>
    static GameObject CreditsTrigger(string name, float z)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(0f, 1.5f, z);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4f, 2f, 0.5f);
        return go;
    }
}
