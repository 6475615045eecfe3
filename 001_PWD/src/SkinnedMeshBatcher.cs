/*
 * Holds one batch of skinned objects drawn through a single combined renderer. Each member carries
 * a SkinnedBatcherComponent that records its batcher, original renderer and material, and reports
 * its own destruction to the manager. Adding, removing or merging members only sets a dirty flag.
 * Update then calls Validate, which copies each visible member's bones into consecutive slots and
 * fills the remaining slots with a zero-scale transform. Validate also hides the combined object
 * when no member is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkinnedBatcherComponent : MonoBehaviour
{
    public SkinnedMeshBatcher Batcher;
    public SkinnedMeshRenderer OriginalSmr;
    public BatchingManager BatchingManager;
    public Material OriginalMaterial;
    /// <summary>
    /// Hidden members stay in the batch but get no bone slot in Validate, and DisableBatching
    /// leaves their renderer off.
    /// </summary>
    public bool IsHidden;
    public bool IsBatching;

    /// <summary>
    /// Lets the manager drop this member from its batcher; DestroyContents clears BatchingManager,
    /// so no call is made after Reset.
    /// </summary>
    private void OnDestroy()
    {
        if (BatchingManager != null)
        {
            BatchingManager.OnObjectDestroyed(this);
        }
    }
}

public class SkinnedMeshBatcher
{
    private List<SkinnedBatcherComponent> _batchElements = new List<SkinnedBatcherComponent>();
    private BatchingManager _owner;
    private Mesh _srcMesh;
    private int _numBones;
    private readonly Material _material;
    private readonly Mesh _batchingMesh;

    private GameObject _complexSkinnedMesh;
    /// <summary>
    /// A child with zero scale; bone slots that point to it collapse the vertices of unused copies
    /// to a single point.
    /// </summary>
    private GameObject _zeroScale;

    private SkinnedMeshRenderer _complexSmr;
    private Transform[] _bones;
    private int _batchSize;

    private bool _isDitry;

    public SkinnedMeshBatcher(BatchingManager owner, Mesh srcMesh, Material sharedMaterial, int batchSize, Mesh batchingMesh, int numBones)
    {
        _batchingMesh = batchingMesh;
        _material = sharedMaterial;
        _batchSize = batchSize;
        _numBones = numBones;
        _srcMesh = srcMesh;
        _owner = owner;

        Init();
    }

    public Mesh SrcMesh
    {
        get
        {
            return _srcMesh;
        }
    }

    public Material Material
    {
        get
        {
            return _material;
        }
    }

    private void Init()
    {
        // One slot per bone per copy, matching the bone layout of the combined mesh.
        _bones = new Transform[_numBones * _batchSize];

        _complexSkinnedMesh = new GameObject("complex_skin_" + _srcMesh.name + " " + _srcMesh.GetInstanceID());

        _zeroScale = new GameObject("zero_scale");
        _zeroScale.transform.parent = _complexSkinnedMesh.transform;
        _zeroScale.transform.localScale = Vector3.zero;

        _complexSmr = _complexSkinnedMesh.AddComponent<SkinnedMeshRenderer>();
        _complexSmr.sharedMesh = _batchingMesh;
        _complexSmr.sharedMaterial = _material;

        _complexSmr.useLightProbes = false;
        _complexSmr.receiveShadows = false;
        _complexSmr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        // Fixed bounds of 10000 units per side around the combined object's origin are used for
        // culling instead of computed bounds.
        _complexSmr.localBounds = new Bounds(Vector3.zero, Vector3.one*10000);
    }

    /// <summary>
    /// Does nothing once the combined object has been destroyed.
    /// </summary>
    public void Validate()
    {
        if (_complexSkinnedMesh == null)
        {
            return;
        }

        // Filter out not batching objects
        int count = 0;
        foreach (var bcomp in _batchElements)
        {
            // Visible members are counted first, so a batch with none visible deactivates the
            // object instead of assigning bones.
            if (!bcomp.IsHidden && bcomp.IsBatching && bcomp.OriginalSmr != null)
                count++;
        }

        if (count > 0)
        {
            int rindex = 0;
            foreach (var bcomp in _batchElements)
            {
                if (!bcomp.IsHidden && bcomp.IsBatching && bcomp.OriginalSmr != null)
                {
                    // Assumes each renderer lists at least _numBones bones in the source mesh's
                    // bind-pose order; the k-th visible member takes copy k.
                    Transform[] origBones = bcomp.OriginalSmr.bones;
                    for (int bi = 0; bi < _numBones; bi++)
                    {
                        _bones[rindex * _numBones + bi] = origBones[bi];
                    }
                    rindex++;
                }
            }

            // Unused copies get only the zero-scale transform; e.g. with two visible members in a
            // batch of 4, copies 2 and 3 are filled this way.
            for (int i = rindex; i < _batchSize; i++)
                for (int bi = 0; bi < _numBones; bi++)
                {
                    _bones[i * _numBones + bi] = _zeroScale.transform;
                }

            if (!_complexSkinnedMesh.activeSelf)
            {
                _complexSkinnedMesh.SetActive(true);
            }

            _complexSmr.bones = _bones;
        }
        else
        {
            if (_complexSkinnedMesh.activeSelf)
            {
                _complexSkinnedMesh.SetActive(false);
            }
        }
        _isDitry = false;
    }

    public void AddGameObject(GameObject go, SkinnedMeshRenderer smr, Material material)
    {
        if (smr == null)
        {
            throw new ArgumentException();
        }
     
        // The object's own renderer is turned off, so the object draws only through the combined
        // mesh.
        smr.enabled = false;
        var bcomp = go.GetComponent<SkinnedBatcherComponent>();
        if (bcomp != null && bcomp.IsBatching)
        {
            return;
        }

        if (bcomp == null)
        {
            bcomp = go.AddComponent<SkinnedBatcherComponent>();
        }

        bcomp.Batcher = this;
        bcomp.OriginalSmr = smr;
        bcomp.BatchingManager = _owner;
        bcomp.IsBatching = true;
        bcomp.OriginalMaterial = material;
        _batchElements.Add(bcomp);
        // The bone rebuild is deferred to Update, so several changes between Update calls cost a
        // single Validate.
        Invalidate();
    }

    public void RemoveGameObject(SkinnedBatcherComponent bcomp)
    {
        var idx = _batchElements.IndexOf(bcomp);
        if (idx == -1)
        {
            throw new Exception("Object is not in batch");
        }

        _batchElements.RemoveAt(idx);
        Invalidate();
    }

    public bool CanAdd { get { return _batchElements.Count < _batchSize; } }

    public bool IsEmpty { get { return _batchElements.Count == 0; } }

    public int ObjectCount { get { return _batchElements.Count; } }

    public int SpaceLeft { get { return _batchSize - _batchElements.Count; } }

    /// <summary>
    /// Clears each member's references, so a later DisableBatching or OnDestroy on these components
    /// does nothing; the member list itself is kept.
    /// </summary>
    public void DestroyContents()
    {
        if (_complexSkinnedMesh != null)
        {
            GameObject.Destroy(_complexSkinnedMesh);
        }

        foreach (var bc in _batchElements)
        {
            bc.Batcher = null;
            bc.IsBatching = false;
            bc.BatchingManager = null;
            bc.OriginalMaterial = null;
            bc.OriginalSmr = null;
        }
    }

    public void Update()
    {
        if (_isDitry)
        {
            Validate();
        }
    }

    public bool IsSame(SkinnedMeshBatcher other)
    {
        return _srcMesh == other._srcMesh && Material == other.Material;
    }

    /// <summary>
    /// Repoints every moved member to this batcher and marks both batchers dirty, so other's next
    /// Validate finds no members and deactivates its object.
    /// </summary>
    public void MergeWith(SkinnedMeshBatcher other)
    {
        // Check if we can merge
        if (SpaceLeft < other.ObjectCount)
        {
            throw new Exception("Cannot merge batches");
        }

        if (other.ObjectCount == 0)
        {
            return;
        }

        foreach (var bcomp in other._batchElements)
        {
            bcomp.Batcher = this;
            _batchElements.Add(bcomp);
        }

        other._batchElements.Clear();
        Invalidate();
        other.Invalidate();
    }

    public void Invalidate()
    {
        _isDitry = true;
    }
}
