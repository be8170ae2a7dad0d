/*
 * Controls one floor of a loaded property by showing or hiding all child renderers and colliders
 * together, tracked by bVisible. Hide and Show return early when the floor is already in the
 * requested state, while HideInstant switches off renderers only. A separate timed alpha fade runs
 * in Update over the materials collected in Start while bLerping is set. FadeMaterials starts it
 * as a fade-out and ShowMaterials as a fade-in.
 */
using UnityEngine;
using System.Collections.Generic;

public class Floor : MonoBehaviour
{
    /// <summary>
    /// Filled once in Start with every material of every child renderer, in renderer order. Reading
    /// renderer.materials gives per-renderer instances, so alpha changes affect only this floor.
    /// </summary>
    private List<Material> meshMaterials = new List<Material>();

    public Material hiddenMaterial;

    private float fLerpDuration = 2.0f;

    private Vector3 vStartPosition = Vector3.zero;
    private Vector3 vTargetPosition = Vector3.zero;

    public bool bVisible = true;

    public int iFloorID;


    private bool bLerping = false;

    private float fTimer = 0.0f;
    private bool bReverseLerp = false;

    public Transform m_spawnTransform;

    public Transform m_floorPivot;
   
    public void Start()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        for(int i = 0; i < renderers.Length; i++)
        {
            foreach (Material mat in renderers[i].materials)
            {
                meshMaterials.Add(mat);
            }
        }
    }

    public void Update()
    {
        if(bLerping)
        {
            fTimer += Time.deltaTime;

            // alpha is the fraction of fLerpDuration elapsed; for example, 0.5 s into the 2 s fade
            // gives 0.25, so a fade-out sets material alpha to 0.75.
            float alpha = fTimer / fLerpDuration;

            for(int i = 0; i < meshMaterials.Count; i++)
            {
                // Materials without a _Color property are skipped, since Material.color reads and
                // writes that property.
                if(meshMaterials[i].HasProperty("_Color"))
                {
                    Color tcolor = meshMaterials[i].color;

                    if(!bReverseLerp)
                    {
                        tcolor.a = 1 - alpha;
                    }
                    else
                    {
                        tcolor.a = alpha;
                    }

                    meshMaterials[i].color = tcolor;
                }
            }

            // On the last frame alpha can pass 1, so material alpha may end slightly beyond 0 or 1
            // before the lerp stops. After a fade-out the renderers are also switched off.
            if(alpha >= 1.0f)
            {
                if(!bReverseLerp)
                {
                    HideRenderers();
                }

                bLerping = false;
            }

        }
    }

    /// <summary>
    /// Unlike Hide, this leaves colliders enabled and runs even when the floor is already hidden.
    /// </summary>
    public void HideInstant()
    {
        HideRenderers();
        bVisible = false;
    }

    public void Hide()
    {
        if(!bVisible)
        {
            return;
        }
        
        HideRenderers();
        DisableColliders();
        
        bVisible = false;
    }

    public void Show()
    {
        if(bVisible)
        {
            return;
        }

        ShowRenderers();

        EnableColliders();

        bVisible = true;
    }

    private void EnableMaterials()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = meshMaterials[i];
        }
    }

    private void DisableMaterials()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].material = hiddenMaterial;
        }
    }

    private void EnableColliders()
    {
        Collider[] colliders = GetComponentsInChildren<Collider>();

        for(int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = true;
        }
    }

    private void DisableColliders()
    {
        Collider[] colliders = GetComponentsInChildren<Collider>();

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = false;
        }
    }

    private void ShowRenderers()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        for(int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = true;
        }
    }

    private void HideRenderers()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = false;
        }
    }

    private void FadeMaterials()
    {
        bLerping = true;
        bReverseLerp = false;
        fTimer = 0.0f;
    }

    private void ShowMaterials()
    {
        ShowRenderers();
        bLerping = true;
        bReverseLerp = true;
        fTimer = 0.0f;
    }
    
    public Transform GetSpawnTransform()
    {
        return m_spawnTransform;
    }

    public Transform GetFloorPivot() 
    {
        return m_floorPivot;
    }

}
