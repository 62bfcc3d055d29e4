// Stand-in for the host program (the furniture planner): the planning with its entities, cameras and layers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using X3g.Plugin.Components;

namespace X3g.Plugin
{
    #region Document

    public enum DocumentFileFormat
    {
        DocumentFileFormatPlanner,
        DocumentFileFormatPlannerTemporaryFile
    }

    /// <summary>
    /// The open planning: entities in the model space, cameras and layers. A planning file is a text file,
    /// one line per layer, camera and entity (see SavePlanning).
    /// </summary>
    public class DocumentManager
    {
        internal static DocumentManager Current { get; private set; }

        internal List<DbEntity> Entities = new List<DbEntity>();
        internal List<DbEntity> Selection = new List<DbEntity>();

        public BlockManager Blocks { get; } = new BlockManager();
        public ModelSpace ModelSpace { get; } = new ModelSpace();
        public CameraManager Cameras { get; } = new CameraManager();
        public LayerManager Layers { get; } = new LayerManager();

        /// <summary> File of the planning, empty for a new one </summary>
        public string DocumentName { get; private set; } = string.Empty;

        public DocumentManager()
        {
            Current = this;
            NewPlanning();
        }

        public IList<DbEntity> GetSelection()
        {
            return Selection.ToList();
        }

        public void NewPlanning()
        {
            Entities.Clear();
            Selection.Clear();
            Cameras.All.Clear();
            Layers.All.Clear();
            Layers.All.Add(new Layer("0"));
            DocumentName = string.Empty;
        }

        public bool LoadPlanning(string pFileName)
        {
            if (!File.Exists(pFileName))
            {
                return false;
            }

            NewPlanning();
            Layers.All.Clear();
            ReadPlanning(pFileName, true);
            DocumentName = pFileName;
            return true;
        }

        /// <summary> Saves the planning; a temporary file leaves the document name as it is </summary>
        public bool SavePlanning(string pFileName, DocumentFileFormat pFormat, bool pOverwrite)
        {
            if (File.Exists(pFileName) && !pOverwrite)
            {
                return false;
            }

            List<string> lines = new List<string>();
            foreach (Layer layer in Layers.All)
            {
                lines.Add(string.Join("\t", "layer", layer.Name, layer.IsVisible.ToString()));
            }
            foreach (CameraEntity camera in Cameras.All)
            {
                lines.Add(string.Join("\t", "camera", camera.Name, camera.Eye.ToText(), camera.Center.ToText(), camera.Up.ToText(),
                    camera.YMag.ToString(CultureInfo.InvariantCulture), camera.Fov.ToString(CultureInfo.InvariantCulture), camera.Projection.ToString()));
            }
            foreach (DbEntity entity in Entities)
            {
                WriteEntity(lines, entity, string.Empty);
            }
            File.WriteAllLines(pFileName, lines);

            if (pFormat != DocumentFileFormat.DocumentFileFormatPlannerTemporaryFile)
            {
                DocumentName = pFileName;
            }
            return true;
        }

        /// <summary> Adds the entities of a planning file to the open planning </summary>
        public IList<DbEntity> InsertPlanning(string pFileName, bool pWithCameras)
        {
            if (!File.Exists(pFileName))
            {
                return null;
            }

            return ReadPlanning(pFileName, pWithCameras);
        }

        private static void WriteEntity(List<string> pLines, DbEntity pEntity, string pParent)
        {
            pLines.Add(string.Join("\t", "entity", pEntity.Id.ToString(), pParent, pEntity.IsVisible.ToString(), pEntity.Min.ToText(), pEntity.Max.ToText(),
                pEntity.IsArticleEntity.ToString(), pEntity.ManufacturerId ?? string.Empty, pEntity.ProgramId ?? string.Empty,
                pEntity.ArticleNumber ?? string.Empty, pEntity.VarCode ?? string.Empty));
            foreach (DbEntity child in pEntity.Children)
            {
                WriteEntity(pLines, child, pEntity.Id.ToString());
            }
        }

        private List<DbEntity> ReadPlanning(string pFileName, bool pWithCameras)
        {
            List<DbEntity> inserted = new List<DbEntity>();
            Dictionary<string, DbEntity> byFileId = new Dictionary<string, DbEntity>();

            foreach (string line in File.ReadAllLines(pFileName))
            {
                string[] f = line.Split('\t');
                if (f[0] == "layer" && f.Length >= 3 && Layers.GetLayer(f[1]) == null)
                {
                    Layers.All.Add(new Layer(f[1]) { IsVisible = bool.Parse(f[2]) });
                }
                else if (f[0] == "camera" && f.Length >= 8 && pWithCameras)
                {
                    CameraEntity camera = Cameras.GetCameraByName(f[1]) ?? Cameras.CreateCamera();
                    camera.Name = f[1];
                    camera.SetLookAt(GeVec3d.FromText(f[2]), GeVec3d.FromText(f[3]), GeVec3d.FromText(f[4]));
                    camera.YMag = double.Parse(f[5], CultureInfo.InvariantCulture);
                    camera.Fov = double.Parse(f[6], CultureInfo.InvariantCulture);
                    camera.Projection = (CameraProjection)Enum.Parse(typeof(CameraProjection), f[7]);
                }
                else if (f[0] == "entity" && f.Length >= 11)
                {
                    DbEntity entity = new DbEntity();
                    entity.IsVisible = bool.Parse(f[3]);
                    entity.Min = GeVec3d.FromText(f[4]);
                    entity.Max = GeVec3d.FromText(f[5]);
                    entity.IsArticleEntity = bool.Parse(f[6]);
                    entity.ManufacturerId = f[7];
                    entity.ProgramId = f[8];
                    entity.ArticleNumber = f[9];
                    entity.VarCode = f[10];
                    byFileId[f[1]] = entity;

                    DbEntity parent;
                    if (f[2].Length > 0 && byFileId.TryGetValue(f[2], out parent))
                    {
                        parent.Children.Add(entity);
                    }
                    else
                    {
                        Entities.Add(entity);
                        inserted.Add(entity);
                    }
                }
            }

            return inserted;
        }
    }

    public class ModelSpace
    {
        public IList<DbEntity> GetEntities()
        {
            return DocumentManager.Current.Entities.ToList();
        }
    }

    public class BlockManager
    {
        /// <summary> Puts entities of the model space into one block reference named pName </summary>
        public DbBlockReference Group(IList<DbEntity> pEntities, string pName)
        {
            DbBlockReference block = new DbBlockReference(pName);
            foreach (DbEntity entity in pEntities)
            {
                DocumentManager.Current.Entities.Remove(entity);
                block.Children.Add(entity);
            }
            DocumentManager.Current.Entities.Add(block);
            return block;
        }
    }

    #endregion

    #region Entities

    /// <summary>
    /// An entity of the planning; an article entity keeps its article number, program and variant code
    /// </summary>
    public class DbEntity
    {
        private static long sNextId = 1;

        public long Id { get; private set; }
        public bool IsVisible { get; set; } = true;

        internal GeVec3d Min = new GeVec3d(0, 0, 0);
        internal GeVec3d Max = new GeVec3d(1, 1, 1);
        internal bool IsArticleEntity;
        internal string ManufacturerId;
        internal string ProgramId;
        internal string ArticleNumber;
        internal string VarCode;
        internal List<DbEntity> Children = new List<DbEntity>();

        public DbEntity()
        {
            Id = sNextId++;
        }

        /// <summary> The entity of the planning with this id (also inside blocks), null if there is none </summary>
        public static DbEntity FromId(long pId)
        {
            return Find(DocumentManager.Current.Entities, pId);
        }

        internal static DbEntity Find(IEnumerable<DbEntity> pEntities, long pId)
        {
            foreach (DbEntity entity in pEntities)
            {
                DbEntity found = entity.Id == pId ? entity : Find(entity.Children, pId);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void Delete()
        {
            DocumentManager.Current.Entities.Remove(this);
            DocumentManager.Current.Selection.Remove(this);
        }

        public IPropertyProvider GetPropertyProvider()
        {
            return new PropertyProvider(this);
        }

        /// <summary> Bounding box of the entity and its children </summary>
        public bool GetExtents(out GeVec3d pMin, out GeVec3d pMax)
        {
            pMin = Min;
            pMax = Max;
            foreach (DbEntity child in Children)
            {
                GeVec3d min, max;
                child.GetExtents(out min, out max);
                pMin = new GeVec3d(Math.Min(pMin.x, min.x), Math.Min(pMin.y, min.y), Math.Min(pMin.z, min.z));
                pMax = new GeVec3d(Math.Max(pMax.x, max.x), Math.Max(pMax.y, max.y), Math.Max(pMax.z, max.z));
            }
            return true;
        }

        public void Move(GeVec3d pOffset)
        {
            Min = new GeVec3d(Min.x + pOffset.x, Min.y + pOffset.y, Min.z + pOffset.z);
            Max = new GeVec3d(Max.x + pOffset.x, Max.y + pOffset.y, Max.z + pOffset.z);
            foreach (DbEntity child in Children)
            {
                child.Move(pOffset);
            }
        }
    }

    public class DbBlockReference : DbEntity
    {
        public string Name { get; private set; }

        public DbBlockReference(string pName)
        {
            Name = pName;
            Max = Min;
        }
    }

    #endregion

    #region Cameras

    public enum CameraProjection
    {
        Perspective,
        Orthographic
    }

    public interface ICamera
    {
        double Fov { get; set; }
        double YMag { get; set; }
        CameraProjection Projection { get; set; }
        void GetLookAt(out GeVec3d pEye, out GeVec3d pCenter, out GeVec3d pUp);
        void SetLookAt(GeVec3d pEye, GeVec3d pCenter, GeVec3d pUp);
        void CopyFrom(ICamera pCamera);
    }

    /// <summary> A camera: eye, center and up vector, field of view (degrees) or view height (orthographic) </summary>
    public class CameraEntity : ICamera
    {
        public string Name { get; set; } = string.Empty;
        public double Fov { get; set; } = 43.6;
        public double YMag { get; set; } = 1;
        public CameraProjection Projection { get; set; }
        public double DofAperture { get; set; }
        public double DofDistance { get; set; }
        public bool DofEnabled { get; set; }

        internal GeVec3d Eye = new GeVec3d(0, -5, 1.5);
        internal GeVec3d Center = new GeVec3d(0, 0, 0.5);
        internal GeVec3d Up = new GeVec3d(0, 0, 1);

        public void GetLookAt(out GeVec3d pEye, out GeVec3d pCenter, out GeVec3d pUp)
        {
            pEye = Eye;
            pCenter = Center;
            pUp = Up;
        }

        public void SetLookAt(GeVec3d pEye, GeVec3d pCenter, GeVec3d pUp)
        {
            Eye = pEye;
            Center = pCenter;
            Up = pUp;
        }

        public void CopyFrom(ICamera pCamera)
        {
            GeVec3d eye, center, up;
            pCamera.GetLookAt(out eye, out center, out up);
            SetLookAt(eye, center, up);
            Fov = pCamera.Fov;
            YMag = pCamera.YMag;
            Projection = pCamera.Projection;
        }
    }

    public class CameraManager
    {
        internal List<CameraEntity> All = new List<CameraEntity>();

        /// <summary> Adds a new camera (named "Camera", "Camera 2", ...) to the planning </summary>
        public CameraEntity CreateCamera()
        {
            CameraEntity camera = new CameraEntity { Name = "Camera" };
            for (int i = 2; GetCameraByName(camera.Name) != null; i++)
            {
                camera.Name = "Camera " + i;
            }
            All.Add(camera);
            return camera;
        }

        public CameraEntity GetCameraByName(string pName)
        {
            return All.FirstOrDefault(c => c.Name == pName);
        }

        public IList<CameraEntity> GetAllCameras()
        {
            return All.ToList();
        }

        public void DeleteCamera(CameraEntity pCamera)
        {
            All.Remove(pCamera);
        }
    }

    /// <summary> A 3D vector </summary>
    public struct GeVec3d
    {
        public double x;
        public double y;
        public double z;

        public GeVec3d(double pX, double pY, double pZ)
        {
            x = pX;
            y = pY;
            z = pZ;
        }

        public bool IsSame(GeVec3d pOther, double pTolerance)
        {
            return Math.Abs(x - pOther.x) <= pTolerance && Math.Abs(y - pOther.y) <= pTolerance && Math.Abs(z - pOther.z) <= pTolerance;
        }

        internal string ToText()
        {
            return string.Join(";", x.ToString(CultureInfo.InvariantCulture), y.ToString(CultureInfo.InvariantCulture), z.ToString(CultureInfo.InvariantCulture));
        }

        internal static GeVec3d FromText(string pText)
        {
            double[] v = pText.Split(';').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            return new GeVec3d(v[0], v[1], v[2]);
        }
    }

    #endregion

    #region Layers

    public class Layer
    {
        public string Name { get; private set; }
        public bool IsVisible { get; internal set; } = true;

        internal Layer(string pName)
        {
            Name = pName;
        }

        public void SetVisible(bool pVisible)
        {
            IsVisible = pVisible;
        }
    }

    public class LayerManager
    {
        internal List<Layer> All = new List<Layer>();

        public Layer GetLayer(string pName)
        {
            return All.FirstOrDefault(l => l.Name == pName);
        }

        public IList<Layer> GetAllLayers()
        {
            return All.ToList();
        }
    }

    #endregion
}
