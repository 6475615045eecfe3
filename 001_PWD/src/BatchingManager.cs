/*
 * Groups skinned objects that share a source mesh and material into batchers, and each batcher
 * draws several copies through one combined mesh. EnableBatching sizes the batch from the mesh
 * limits, then reuses or builds the combined mesh cached for that source mesh. It then adds the
 * object to the first compatible batcher with space. Update merges compatible batchers and then
 * lets each one rebuild, and Reset destroys all combined meshes and batcher objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using System.Diagnostics;

public class BatchingManager
{
    /// <summary>
    /// These limits are static, so constructing any manager resets them for every instance;
    /// GetBatchSize reads them on each EnableBatching call.
    /// </summary>
    public static int MaxBatchVertices { get; set; }
    public static int MaxBatchBones { get; set; }

    private List<SkinnedMeshBatcher> _batchers = new List<SkinnedMeshBatcher>();
    /// <summary>
    /// Keyed by source mesh alone, so batchers that use different materials on the same mesh share
    /// one combined mesh; these meshes are destroyed only in Reset.
    /// </summary>
    private Dictionary<Mesh, Mesh> _batchingMeshes = new Dictionary<Mesh, Mesh>();

    public BatchingManager()
    {
        MaxBatchVertices = 4500;
        MaxBatchBones = 128;
    }

    public void Reset()
    {
        foreach (var mesh in _batchingMeshes.Values)
        {
            mesh.Clear(false);
            UnityEngine.Object.Destroy(mesh);
        }

        _batchingMeshes.Clear();

        foreach (var batcher in _batchers)
        {
            if (!batcher.IsEmpty)
            {
                Log.Info(LogChannels.core, "Destroying non-empty batcher for mesh {0}, {1} objects left", batcher.SrcMesh.name, batcher.ObjectCount);
            }

            batcher.DestroyContents();
        }
        _batchers.Clear();
    }

    /// <summary>
    /// Batchers leave the list only in Reset, so a batcher emptied by removals still counts here.
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            return _batchers.Count == 0;
        }
    }
    
    /// <summary>
    /// Integer division caps the copies by both limits and by 10; e.g. 900 vertices and 30 bones
    /// give min(10, 5, 4) = 4, while 3000 vertices give 1.
    /// </summary>
    private int GetBatchSize(Mesh srcMesh)
    {
        return Math.Min(10, Math.Min(MaxBatchVertices / srcMesh.vertexCount, MaxBatchBones / srcMesh.bindposes.Length));
    }

    public void EnableBatching(GameObject go, SkinnedMeshRenderer smr)
    {
        if (smr == null)
        {
            throw new ArgumentException();
        }
        var mesh = smr.sharedMesh;
        if (smr.sharedMaterials.Length > 1)
        {
            Log.Warning(LogChannels.core, "Mesh {0} has >1 material, batching disabled", mesh.name);
            return;
        }

        Material material;

        // An existing component means the object was added before, so it is grouped by its
        // recorded original material rather than by the renderer's current one.
        var bComp = go.GetComponent<SkinnedBatcherComponent>();
        if (bComp != null)
        {
            // Cannot enable
            if (bComp.IsBatching)
            {
                return;
            }

            material = bComp.OriginalMaterial;
        }
        else
        {
            material = smr.sharedMaterial;
        }

        int batchSize = GetBatchSize(mesh);
        // A size of 1 or less leaves the object unbatched; with the default limits this happens
        // above 2250 vertices or above 64 bones.
        if (batchSize <= 1) 
        {
            Log.Warning(LogChannels.core, "Mesh {0} has too many vertices, batching disabled", mesh.name);
            return;
        }

        Mesh batchingMesh;
        _batchingMeshes.TryGetValue(mesh, out batchingMesh);

        if (batchingMesh == null)
        {
            batchingMesh = CreateBatchingMesh(mesh, batchSize);
            _batchingMeshes[mesh] = batchingMesh;
        }

        // Search for a batch with free space
        SkinnedMeshBatcher batch = null;
        // First fit: the earliest batcher with the same source mesh and material and a free slot
        // receives the object.
        foreach (var b in _batchers)
        {
            if (b.SrcMesh == mesh && b.Material == material && b.CanAdd)
            {
                batch = b;
                break;
            }
        }

        if (batch == null)
        {
            batch = new SkinnedMeshBatcher(this, mesh, material, batchSize, batchingMesh, mesh.bindposes.Length);
            _batchers.Add(batch);
        }

        // Ok got a batch
        batch.AddGameObject(go, smr, material);
    }

    /// <summary>
    /// Objects never added, or already removed, return early; the object's own renderer comes back
    /// on unless the object is marked hidden.
    /// </summary>
    public void DisableBatching(GameObject go)
    {
        var bComp = go.GetComponent<SkinnedBatcherComponent>();
        if (bComp == null)
        {
            return;
        }

        if (!bComp.IsBatching)
        {
            return;
        }

        bComp.IsBatching = false;
        bComp.Batcher.RemoveGameObject(bComp);
        bComp.Batcher = null;

        if (!bComp.IsHidden)
        {
            bComp.OriginalSmr.enabled = true;
        }
    }

    /// <summary>
    /// Merging runs before the per-batcher updates so that batchers dirtied by a merge rebuild in
    /// this same call.
    /// </summary>
    public void Update()
    {
        int numMergedBatches = 0;
        for (int i = 0; i < _batchers.Count; i++)
        {
            if (_batchers[i].ObjectCount == 0)
                continue;

            // Each later batcher j is offered to an earlier batcher i; once j is merged it has
            // zero members and is skipped for the rest of the loop.
            for (int j = i + 1; j < _batchers.Count; j++)
            {
                if (_batchers[j].ObjectCount == 0)
                {
                    continue;
                }

                if (TryMergeBatch(_batchers[j], _batchers[i]))
                {
                    numMergedBatches++;
                }
            }
        }

        if (numMergedBatches > 0)
        {
            Log.Info(LogChannels.core, "Merged {0} batches", numMergedBatches);
        }

        foreach (var batch in _batchers)
        {
            batch.Update();
        }
    }

    /// <summary>
    /// Called from the component's OnDestroy; a component whose Batcher was cleared by
    /// DisableBatching is ignored.
    /// </summary>
    public void OnObjectDestroyed(SkinnedBatcherComponent bcomp)
    {
        if (bcomp.Batcher == null)
        {
            return;
        }

        if (_batchers.IndexOf(bcomp.Batcher) == -1)
        {
            throw new Exception("Attempt to remove object from non-existant batcher " + bcomp.Batcher + " -- " + bcomp.IsHidden + " " + bcomp.IsBatching + " " + bcomp.gameObject.name + " " + bcomp.Batcher);
        }
        bcomp.Batcher.RemoveGameObject(bcomp);
    }

    /// <summary>
    /// Moves all members of source into target when both share mesh and material and target has
    /// room; e.g. a target of size 4 holding 2 accepts a source of 2 but not one of 3.
    /// </summary>
    private bool TryMergeBatch(SkinnedMeshBatcher source, SkinnedMeshBatcher target)
    {
        if (!source.IsSame(target))
        {
            return false;
        }

        if (target.SpaceLeft < source.ObjectCount)
        {
            return false;
        }

        target.MergeWith(source);
        return true;
    }

    private static void IncBonesIndices(ref BoneWeight bw, int inc)
    {
        bw.boneIndex0 += inc;
        bw.boneIndex1 += inc;
        bw.boneIndex2 += inc;
        bw.boneIndex3 += inc;
    }

    /// <summary>
    /// Lays out maxBatchSize copies of the source back to back, so copy k owns vertices from
    /// k*numVertices and bones from k*numBones onward.
    /// </summary>
    private Mesh CreateBatchingMesh(Mesh srcMesh, int maxBatchSize)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        var dstMesh = new Mesh();
        dstMesh.name = "complex_mesh_" + srcMesh.name;

        int numBones = srcMesh.bindposes.Length;
        int numVertices = srcMesh.vertexCount;
        int numTris = srcMesh.triangles.Length;

        Vector3[] newVertices = new Vector3[numVertices * maxBatchSize];
        int[] origTris = srcMesh.triangles;
        Vector3[] origVertices = srcMesh.vertices;
        Matrix4x4[] origBoneBindPoses = srcMesh.bindposes;
        Vector3[] origNormalsArr = srcMesh.normals;
        Vector2[] origUVs = srcMesh.uv;
        int[] newTris = new int[numTris * maxBatchSize];

        BoneWeight[] newBoneWeights = new BoneWeight[numVertices * maxBatchSize];
        Matrix4x4[] newBoneBindPoses = new Matrix4x4[numBones * maxBatchSize];
        Vector2[] newUVs = new Vector2[numVertices * maxBatchSize];
        Vector3[] newNormals = new Vector3[numVertices * maxBatchSize];
        var origBW = srcMesh.boneWeights;

        Log.Info(LogChannels.core, "Batching mesh {0} verts {1} idx {2} bones {3} maxsize {4}", dstMesh.name, numVertices, origTris.Length, numBones, maxBatchSize);

        // Create the indices
        var boneWI = 0;
        for (int batch = 0; batch < maxBatchSize; batch++)
        {
            Array.Copy(origVertices, 0, newVertices, batch * numVertices, numVertices);
            Array.Copy(origNormalsArr, 0, newNormals, batch * numVertices, numVertices);
            Array.Copy(origUVs, 0, newUVs, batch * numVertices, numVertices);
            Array.Copy(origBW, 0, newBoneWeights, batch * numVertices, numVertices);
            Array.Copy(origBoneBindPoses, 0, newBoneBindPoses, batch * numBones, numBones);
            int boneOffset = batch * numBones;
            // Here boneWI equals batch*numVertices+i, so each copy's weights are shifted once;
            // e.g. with 20 bones, index 3 in copy 2 becomes 43.
            for (int i = 0; i < numVertices; i++)
            {
                IncBonesIndices(ref newBoneWeights[boneWI], boneOffset);
                boneWI++;
            }

            // The indices are shifted into this copy's vertex range; e.g. with 100 vertices, index
            // 5 in copy 2 becomes 205.
            int triOffset = batch * numTris;
            int vertexOffset = batch * numVertices;
            for (int i = 0; i < numTris; i++)
            {
                newTris[triOffset + i] = origTris[i] + vertexOffset;
            }
        }

        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // current vertex count.
        dstMesh.vertices = newVertices;
        dstMesh.triangles = newTris;
        dstMesh.boneWeights = newBoneWeights;
        dstMesh.bindposes = newBoneBindPoses;
        dstMesh.uv = newUVs;
        dstMesh.normals = newNormals;
        Log.Info(LogChannels.core,"CreateBatchingMesh for {0} : {1} ms ", srcMesh.name, sw.ElapsedMilliseconds );
        return dstMesh;
    }
}
