/*
 * Merges many animated sprite records into one Unity mesh on this object's MeshFilter, drawn as
 * one submesh per run of consecutive sprites that share a material. Sprites come in two ways: by
 * converting a tk2dAnimatedSprite, which is then destroyed, or as ready-made records.
 * batchedSprites is the array that gets drawn, while batchList is a working list that replaces
 * batchedSprites when commitBatchedList runs. Each frame, Update refreshes every record, drops
 * flagged batchList entries, and rebuilds the whole mesh through Build and BuildRenderMesh.
 * Screen-space helpers map points between pixel coordinates and the batch's local space using the
 * camera scale, the transform's local position and _scale, and hit testing and optional culling
 * use the same mapping.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component which builds a mesh out of a collection of sprites
/// </summary>
[UnityEngine.RequireComponent(typeof(UnityEngine.MeshRenderer))]
[UnityEngine.RequireComponent(typeof(UnityEngine.MeshFilter))]
[UnityEngine.ExecuteInEditMode]
[UnityEngine.AddComponentMenu("2D Toolkit/Sprite/c_tk2dAnimatedSpriteBatcher")]
public class c_tk2dAnimatedSpriteBatcher : MonoBehaviour, tk2dRuntime.ISpriteCollectionForceBuild
{
    public int version;
    /// <summary>
    /// When true, BuildRenderMesh recomputes each sprite's renderable flag from its on-screen
    /// bounds and skips sprites that fall outside the screen.
    /// </summary>
    public bool culling;
    public static int CURRENT_VERSION = 1;
    /// <summary>
    /// Its scale multiplies every screen mapping below; when it is null, a scale of 1 is used.
    /// </summary>
    public c_tk2dGameCamera gameCamera;
    /// <summary>
    /// The records drawn into the mesh, kept sorted by descending position.z by the add and commit
    /// methods; null means there is nothing to draw.
    /// </summary>
    public Custom_BatchedAnimateSprite[] batchedSprites;
    /// <summary>
    /// Working list that Update scans for isKillMe records and that commitBatchedList copies into
    /// batchedSprites, replacing that array's contents.
    /// </summary>
    List<Custom_BatchedAnimateSprite> batchList = new List<Custom_BatchedAnimateSprite>();

    Mesh mesh, colliderMesh;

    /// <summary>
    /// Distance of each outline copy from the sprite, in sprite-definition units before localScale
    /// is applied.
    /// </summary>
    float outlineWidth = 4;
    float sideWidth;
    /// <summary>
    /// Eight offsets, one per outline copy: four along the axes and four diagonals, each with a z
    /// of 1.
    /// </summary>
    Vector3[] outlineArray = new Vector3[8];

    /// <summary>
    /// Cache from a sprite's material to the outline material made from it, so each source material
    /// gets one outline material for the life of this component.
    /// </summary>
    Dictionary<Material, Material> outLineMaterialData = new Dictionary<Material, Material>();

    /// <summary>
    /// Triangle index list for one submesh.
    /// </summary>
    struct Indice
    {
        public List<int> List;
        public int index;
    }

    /// <summary>
    /// Extra per-axis scale applied to every vertex after the sprite's position; UpgradeData
    /// replaces a zero vector with one.
    /// </summary>
    [SerializeField]
    Vector3 _scale = new Vector3(1,1,1);

    /// <summary>
    /// Creates the mesh and draws once, before Start has run init on the records.
    /// </summary>
    void Awake()
    {
        mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;
        Build();
    }
    void Start()
    {
        // Returning here leaves outlineArray as eight zero vectors, so any outline copies land
        // exactly on the sprite itself.
        if (batchedSprites == null)
        {
            return;
        }
        foreach (Custom_BatchedAnimateSprite spr in batchedSprites)
        {
            spr.init();
        }
        // Makes the diagonal offsets the same length as the axis ones: with outlineWidth 4,
        // sideWidth is sqrt(8), about 2.83, and (2.83, 2.83) has length 4.
        sideWidth = Mathf.Sqrt(outlineWidth * outlineWidth * 0.5f);
        outlineArray[0] = new Vector3(-outlineWidth, 0, 1);
        outlineArray[1] = new Vector3(outlineWidth, 0, 1);
        outlineArray[2] = new Vector3(0, -outlineWidth, 1);
        outlineArray[3] = new Vector3(0, outlineWidth, 1);
        outlineArray[4] = new Vector3(-sideWidth, -sideWidth, 1);
        outlineArray[5] = new Vector3(-sideWidth, sideWidth, 1);
        outlineArray[6] = new Vector3(sideWidth, sideWidth, 1);
        outlineArray[7] = new Vector3(sideWidth, -sideWidth, 1);
    }
    void Update()
    {
        // With batchedSprites null, Update does nothing, so after clearBatchedSprites the mesh
        // keeps its last geometry until Build is called.
        if (batchedSprites == null)
        {
            return;
        }
        foreach (Custom_BatchedAnimateSprite spr in batchedSprites)
        {
            spr.updateInfo();
        }
        bool isKillMe = false;
        // Walks backwards so that removing an entry does not shift the ones still to visit. Only
        // batchList entries are checked; a flagged record held only in batchedSprites stays.
        for (int i = batchList.Count - 1; i >= 0; i--)
        {
            Custom_BatchedAnimateSprite spr = batchList[i];
            if (spr.isKillMe)
            {
                isKillMe = true;
                removeBatchedSprite(spr);
            }
        }
        // Commits only after a removal, so new batchList entries stay undrawn until something is
        // removed or commitBatchedList is called.
        if (isKillMe)
        {

            commitBatchedList();

        }

        // The whole mesh is rebuilt every frame, not only when records change.
        Build();
    }
    /// <summary>
    /// Applies its fix-up once per version change; Build ignores the returned flag.
    /// </summary>
    bool UpgradeData()
    {
        if (version == CURRENT_VERSION) 
            return false;
        if (_scale == Vector3.zero) _scale = Vector3.one;
        version = CURRENT_VERSION;
        return true;
    }

    /// <summary>
    /// 清除所有批次中的特效
    /// </summary>
    public void clearBatchedSprites()
    {
        batchedSprites = null;
        batchList.Clear();
    }
    /// <summary>
    /// 把特效從批次中取出
    /// </summary>
    public void removeBatchedSprite(Custom_BatchedAnimateSprite bs)
    {
        // Removes the record only from batchList; batchedSprites keeps drawing it until
        // commitBatchedList replaces that array.
        batchList.Remove(bs);
    }
    /// <summary>
    /// 取得批次所有特效陣列
    /// </summary>
    public Custom_BatchedAnimateSprite[] getBatches() { 
        return batchedSprites;
    }
    /// <summary>
    /// 自批次中找尋被檢測到的特效
    /// </summary>
    public Custom_BatchedAnimateSprite getSprite(Vector2 v2)
    {
        if (batchedSprites == null) return null;
        // Searches from the end, where the smallest position.z sorts and which BuildRenderMesh
        // writes last, so the topmost hit wins when sprites overlap.
        for (int i = batchedSprites.Length-1; i >= 0; i-- )
        {
            Custom_BatchedAnimateSprite spr = batchedSprites[i];
            if (checkHitTest(spr, v2))
            {
                return spr;
            }
        }
        return null;
    }
    /// <summary>
    /// 加入tk2dAnimateSprite特效
    /// </summary>
    public void addAnimatedSprite(tk2dAnimatedSprite s)
    {
        Custom_BatchedAnimateSprite spr = new Custom_BatchedAnimateSprite();
        spr.name = s.gameObject.name;
        spr.color = s.color;
        // Folds the sprite's own scale and its transform's local scale into one per-axis factor,
        // e.g. scale (2,2,1) with localScale (0.5,1,1) gives (1,2,1).
        spr.localScale = new Vector3(s.scale.x * s.transform.localScale.x, s.scale.y * s.transform.localScale.y, s.scale.z * s.transform.localScale.z);
        spr.position = s.transform.localPosition;
        spr.rotation = s.transform.localRotation;
        spr.spriteId = s.spriteId;
        spr.alwaysPixelPerfect = s.pixelPerfect;
        spr.collection = s.collection;
        spr.anim = s.anim;
        spr.clipId = s.clipId;
        spr.playAutomatically = s.playAutomatically;
        spr.createCollider = s.createCollider;
        // The record goes into batchedSprites only, not batchList, and the source object is
        // destroyed at once, so s must not be used after this call.
        addAnimatedSprite(spr);
        GameObject.DestroyImmediate(s.gameObject);
    }
    /// <summary>
    /// 加入特效資料，並重新排列layer順序與繪製
    /// </summary>
    public void addAnimatedSprite(Custom_BatchedAnimateSprite spr)
    {
        addAnimatedSprite(spr, true);
    }
    /// <summary>
    /// 加入特效資料，並重新排列layer順序與繪製
    /// </summary>
    /// <param name="isBuild">是否需要繪製</param>
    public void addAnimatedSprite(Custom_BatchedAnimateSprite spr, bool isBuild)
    {
        List<Custom_BatchedAnimateSprite> animList = new List<Custom_BatchedAnimateSprite>();
        if (batchedSprites != null)
        {
            foreach (Custom_BatchedAnimateSprite sprite in batchedSprites)
            {
                animList.Add(sprite);
            }
        }
        animList.Add(spr);
        // Sorts by descending z: values 5, 1 and 3 end up as 5, 3, 1, so larger z is written to
        // the mesh first. List.Sort is not stable, so sprites with equal z may swap.
        animList.Sort((Custom_BatchedAnimateSprite a, Custom_BatchedAnimateSprite b) =>
        {
            return b.position.z.CompareTo(a.position.z);
        });
        // Replaces the array, so a caller holding an earlier getBatches result keeps the old
        // array.
        batchedSprites = animList.ToArray();
        if (isBuild)
            Build();
    }
    /// <summary>
    /// 加入批次陣列
    /// </summary>
    public void addBatchedList(Custom_BatchedAnimateSprite bs)
    {
        // When batchedSprites holds more entries than batchList, those not yet listed are appended
        // first, so sprites added through addAnimatedSprite are carried over.
        if (batchList == null || (batchedSprites != null && batchedSprites.Length > batchList.Count))
        {
            foreach (Custom_BatchedAnimateSprite bas in  batchedSprites)
            {
                if (!batchList.Contains(bas))
                    batchList.Add(bas);
            }
        }
        // bs itself is not checked for duplicates, so adding it twice draws it twice after a
        // commit.
        batchList.Add(bs);
    }
    /// <summary>
    /// 送到批次陣列存檔
    /// </summary>
    public void commitBatchedList()
    {
        // Uses the same descending-z order as addAnimatedSprite.
        batchList.Sort((Custom_BatchedAnimateSprite a, Custom_BatchedAnimateSprite b) =>
        {
            return b.position.z.CompareTo(a.position.z);
        });
        // Overwrites batchedSprites with batchList alone, so a record added by addAnimatedSprite
        // and not yet merged by addBatchedList is dropped here.
        batchedSprites = batchList.ToArray();
    }

    /// <summary>
	/// Build the sprite batch. 
	/// </summary>
    public void Build()
    {
        // UpgradeData runs first so that a zero _scale never reaches the vertex math.
        UpgradeData();
        if (mesh)
        {
            // Clearing first means an empty batch leaves an empty mesh.
            mesh.Clear();
        }

        if (colliderMesh)
        {
            Destroy(colliderMesh);
            colliderMesh = null;
        }

        if (batchedSprites == null || batchedSprites.Length == 0)
        {
            // Empty, blank sprite
        }
        else
        {
            BuildRenderMesh();
        }
    }
    /// <summary>
    /// Moves sprites whose material renderQueue is exactly 2000 ahead of all others and keeps each
    /// group's existing order; this replaces the z order set by the add methods.
    /// </summary>
    void SortBatchedSprites()
    {
        List<Custom_BatchedAnimateSprite> lst2000 = new List<Custom_BatchedAnimateSprite>();
        List<Custom_BatchedAnimateSprite> lst4000 = new List<Custom_BatchedAnimateSprite>();

        foreach (Custom_BatchedAnimateSprite sprite in batchedSprites)
        {
            tk2dSpriteDefinition spriteDef = sprite.collection.spriteDefinitions[sprite.spriteId];
            if (spriteDef.material.renderQueue == 2000)
            {
                lst2000.Add(sprite);
            }
            else
            {
                lst4000.Add(sprite);
            }
        }

        List<Custom_BatchedAnimateSprite> final = new List<Custom_BatchedAnimateSprite>(lst2000.Count + lst4000.Count);
        final.AddRange(lst2000);
        final.AddRange(lst4000);
        batchedSprites = final.ToArray();
    }
    /// <summary>
    /// Uses the box spanned by corners positions[0] and positions[3], scaled and placed but not
    /// rotated, as the bounds and compares it to a screen centred on zero; width 1024 gives the
    /// range -512 to 512, with integer halving.
    /// </summary>
    void checkRenderAble(Custom_BatchedAnimateSprite sprite)
    {
        tk2dSpriteDefinition spriteDef = sprite.collection.spriteDefinitions[sprite.spriteId];
        float scale = 1;
        if (gameCamera != null)
        {
            scale = gameCamera.scale;
        }
        float pointA_x = (((spriteDef.positions[0].x * sprite.localScale.x) + sprite.position.x) * (_scale.x) + transform.localPosition.x) * scale;
        float pointA_y = (((spriteDef.positions[0].y * sprite.localScale.y) + sprite.position.y) * (_scale.y) + transform.localPosition.y) * scale;
        float pointB_x = (((spriteDef.positions[3].x * sprite.localScale.x) + sprite.position.x) * (_scale.x) + transform.localPosition.x) * scale;
        float pointB_y = (((spriteDef.positions[3].y * sprite.localScale.y) + sprite.position.y) * (_scale.y) + transform.localPosition.y) * scale;

        float x_left = Mathf.Min(pointA_x, pointB_x);
        float x_right = Mathf.Max(pointA_x, pointB_x);
        float y_top = Mathf.Min(pointA_y, pointB_y);
        float y_bottom = Mathf.Max(pointA_y, pointB_y);
        // The comparisons are strict, so a sprite that only touches the screen edge still counts
        // as renderable.
        if (x_left > Screen.width / 2 || y_top > Screen.height / 2 || x_right < -Screen.width / 2 || y_bottom < -Screen.height / 2)
        {
            sprite.renderable = false;
        }
        else
            sprite.renderable = true;
    }
    /// <summary>
    /// Inverse of localToGlobalPosition: with width 800, camera scale 2, localPosition.x 10 and
    /// _scale.x 1, glo.x 500 gives (500-400)/2-10 = 40, and 40 maps back to 500. Screen.width / 2
    /// is integer division, so a width of 801 also subtracts 400.
    /// </summary>
    public Vector2 globalToLocalPosition(Vector2 glo)
    {
        float scale = 1;
        if (gameCamera != null)
        {
            scale = gameCamera.scale;
        }
        Vector2 loc = Vector2.zero;
        loc.x = ((((glo.x - Screen.width / 2) / scale) - transform.localPosition.x) / (_scale.x));
        loc.y = ((((glo.y - Screen.height / 2) / scale) - transform.localPosition.y) / (_scale.y));

        return loc;
    }
    /// <summary>
    /// Applies _scale, then the transform offset, then the camera scale, and finally shifts by half
    /// the screen size.
    /// </summary>
    public Vector2 localToGlobalPosition(Vector2 loc)
    {
        float scale = 1;
        if (gameCamera != null)
        {
            scale = gameCamera.scale;
        }
        Vector2 rv2 = Vector2.zero;
        rv2.x = ((loc.x * (_scale.x)) + transform.localPosition.x) * scale + Screen.width / 2;
        rv2.y = ((loc.y * (_scale.y)) + transform.localPosition.y) * scale + Screen.height / 2;

        return rv2;
    }

    /// <summary>
    /// 檢測是否被碰到
    /// </summary>
    bool checkHitTest(Custom_BatchedAnimateSprite sprite, Vector2 v2)
    {
        tk2dSpriteDefinition spriteDef = sprite.collection.spriteDefinitions[sprite.spriteId];

        float scale = 1;
        if(gameCamera != null)
        {
            scale = gameCamera.scale;
        }
        float pointA_x = (((spriteDef.positions[0].x * sprite.localScale.x) + sprite.position.x) * (_scale.x) + transform.localPosition.x) * scale + Screen.width / 2;
        float pointA_y = (((spriteDef.positions[0].y * sprite.localScale.y) + sprite.position.y) * (_scale.y) + transform.localPosition.y) * scale + Screen.height / 2;
        float pointB_x = (((spriteDef.positions[3].x * sprite.localScale.x) + sprite.position.x) * (_scale.x) + transform.localPosition.x) * scale + Screen.width / 2;
        float pointB_y = (((spriteDef.positions[3].y * sprite.localScale.y) + sprite.position.y) * (_scale.y) + transform.localPosition.y) * scale + Screen.height / 2;


        float x_left = Mathf.Min(pointA_x, pointB_x);
        float x_right = Mathf.Max(pointA_x, pointB_x);
        float y_top = Mathf.Min(pointA_y, pointB_y);
        float y_bottom = Mathf.Max(pointA_y, pointB_y);
        if (v2.x > x_left && v2.y > y_top && v2.x < x_right && v2.y < y_bottom)
        {
            return true;
        }

        return false;
    }
    /// <summary>
    /// Makes two passes over batchedSprites: the first sizes the vertex arrays and lists materials,
    /// the second fills vertices and splits indices into one submesh per run of equal material.
    /// Both passes use the same material-change test, so submesh i pairs with sharedMaterials[i].
    /// </summary>
    void BuildRenderMesh()
    { 
        List<Material> materials = new List<Material>();

        List<Indice> indiceList = new List<Indice>();
        // Build render mesh
        Material currentRenderMaterial = null;
        Material lastMaterial = null;
        int vertexCount = 0;
        foreach (Custom_BatchedAnimateSprite sprite in batchedSprites)
        {
            if (culling)
            {
                // Only the first pass calls checkRenderAble; the second reuses the flag set here.
                checkRenderAble(sprite);
                if (!sprite.renderable)
                    continue;
            }
            if (!sprite.isVisible)
                continue;
            tk2dSpriteDefinition spriteDef = sprite.collection.spriteDefinitions[sprite.spriteId];
            vertexCount += spriteDef.positions.Length;

            lastMaterial = spriteDef.material;
            if (sprite.useOutline)
            {
                // A definition with 4 positions adds 4 vertices, plus 32 more when outlined, for
                // its 8 copies.
                vertexCount += (spriteDef.positions.Length * 8);
                if (!outLineMaterialData.TryGetValue(lastMaterial, out currentRenderMaterial))
                {
                    // Made once per source material, and takes that material's properties.
                    currentRenderMaterial = new Material(Shader.Find("tk2d/Custom_OutLineVertexColor"));
                    currentRenderMaterial.CopyPropertiesFromMaterial(lastMaterial);
                    outLineMaterialData.Add(lastMaterial, currentRenderMaterial);
                }

                // The outline material is listed before the base material, matching the second
                // pass, which writes the outline copies before the sprite.
                if (materials.Count <= 0 || materials[materials.Count - 1] != currentRenderMaterial)
                {
                    materials.Add(currentRenderMaterial);
                }
            }
            // Consecutive sprites with the same material share one entry; a material that returns
            // after a different one gets a new entry and its own submesh.
            if (materials.Count <= 0 || materials[materials.Count - 1] != lastMaterial)
            {
                materials.Add(lastMaterial);
            }
        }

        Vector3[] vertices = new Vector3[vertexCount];
        Color[] colors = new Color[vertexCount];
        Vector2[] uvs = new Vector2[vertexCount];
        int offset = 0;
        int idxOffset = 0;

        Indice indice = new Indice();
        indice.List = new List<int>();
        Material lastRenderMaterial = null;
        foreach (Custom_BatchedAnimateSprite sprite in batchedSprites)
        {
            if (culling)
            {
                if (!sprite.renderable)
                    continue;
            }
            if (!sprite.isVisible)
                continue;
            tk2dSpriteDefinition spriteDef = sprite.collection.spriteDefinitions[sprite.spriteId];
            Color col = sprite.color;
            if (sprite.collection.premultipliedAlpha)
            {
                // Premultiplied collections need colour scaled by alpha: (1, 0.5, 0, 0.5) becomes
                // (0.5, 0.25, 0, 0.5).
                col.r *= col.a; col.g *= col.a; col.b *= col.a;
            }

            if (sprite.useOutline)
            {
                currentRenderMaterial = null;
                outLineMaterialData.TryGetValue(spriteDef.material, out currentRenderMaterial);
                if (currentRenderMaterial != lastRenderMaterial)
                {
                    // An empty list is not pushed, so the first sprite does not create an empty
                    // submesh.
                    if (indice.List.Count > 0)
                    {
                        indiceList.Add(indice);
                        indice = new Indice();
                        indice.List = new List<int>();
                    }
                    lastRenderMaterial = currentRenderMaterial;
                }
                // Eight copies, each offset by one outlineArray entry before localScale, so the
                // outline widens with the sprite; the z of 1 also shifts each copy in depth by
                // localScale.z.
                for (int k = 0; k < 8; k++)
                {
                    for (int j = 0; j < spriteDef.indices.Length; ++j)
                    {
                        indice.List.Add(offset + spriteDef.indices[j]);
                    }
                    for (int j = 0; j < spriteDef.positions.Length; ++j)
                    {
                        Vector3 vector = new Vector3((spriteDef.positions[j].x + outlineArray[k].x) * sprite.localScale.x, (spriteDef.positions[j].y + outlineArray[k].y) * sprite.localScale.y, (spriteDef.positions[j].z + outlineArray[k].z) * sprite.localScale.z);
                        vector = sprite.rotation * vector;
                        vector += sprite.position;
                        vector = new Vector3(vector.x * (_scale.x), vector.y * (_scale.y), vector.z * (_scale.z));
                        vertices[offset + j] = vector;

                        uvs[offset + j] = spriteDef.uvs[j];
                        // Every outline copy uses this fixed vertex colour instead of the sprite's
                        // colour.
                        colors[offset + j] = new Color(1, 1, 0.3f, 0);
                    }
                    idxOffset += spriteDef.indices.Length;
                    offset += spriteDef.positions.Length;
                }
            }
            
            // Reached for every visible sprite, outlined or not; after an outline run the base
            // material differs, so the sprite's own triangles start a new submesh.
            if (spriteDef.material != lastRenderMaterial)
            {
                if (indice.List.Count > 0)
                {
                    indiceList.Add(indice);
                    indice = new Indice();
                    indice.List = new List<int>();
                }
                lastRenderMaterial = spriteDef.material;
            }
            for (int i = 0; i < spriteDef.indices.Length; ++i)
            {
                indice.List.Add(offset + spriteDef.indices[i]);
            }

            // Set animation colour and apply rotation before positioning
            for (int i = 0; i < spriteDef.positions.Length; ++i)
            {
                // The order is localScale, rotation, position, then _scale; e.g. corner (1,0,0)
                // with localScale 2, a 90° turn about z and position (5,0,0) lands at (5,2,0)
                // before _scale.
                Vector3 vector = new Vector3(spriteDef.positions[i].x * sprite.localScale.x, spriteDef.positions[i].y * sprite.localScale.y, spriteDef.positions[i].z * sprite.localScale.z);
                vector = sprite.rotation * vector;
                vector += sprite.position;
                vector = new Vector3(vector.x * (_scale.x), vector.y * (_scale.y), vector.z * (_scale.z));
                vertices[offset + i] = vector;
                uvs[offset + i] = spriteDef.uvs[i];
                colors[offset + i] = col;
            }
            idxOffset += spriteDef.indices.Length;
            offset += spriteDef.positions.Length;
        }
        // Pushes the last run, which no material change closed.
        if (indice.List.Count > 0)
        {
            indiceList.Add(indice);
        }
        if (mesh)
        {
            mesh.vertices = vertices;
            mesh.uv = uvs;
            mesh.colors = colors;
            // subMeshCount is set before SetTriangles so that every index i is valid.
            mesh.subMeshCount = indiceList.Count;
            for (int i = 0; i < indiceList.Count; i++)
            {
                mesh.SetTriangles(indiceList[i].List.ToArray(), i);
            }
            // Bounds are recomputed because every vertex was replaced.
            mesh.RecalculateBounds();
        }
        // Create renderer
        renderer.sharedMaterials = materials.ToArray();
    }
    /// <summary>
    /// Returns true for any collection, so every force-build request through this interface
    /// rebuilds the batch.
    /// </summary>
    public bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection) { return true; }
    public void ForceBuild() { Build(); }
}
