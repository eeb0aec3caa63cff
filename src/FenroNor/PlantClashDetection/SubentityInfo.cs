/*
 * Carries the mesh and bounds of one sub-entity of a parent EntityInfo: vertex points, a face
 * index list, min and max corners, an insulation value and an Out flag.
 */
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.GraphicsInterface;
using Autodesk.AutoCAD.Runtime;


namespace FenroNor.PlantClashDetection
{
	internal class SubentityInfo
	{
    public SubentityInfo (EntityInfo parentEntity)
    {
      // The parent is fixed at construction.
      ParentEntity = parentEntity;
    }
    public EntityInfo ParentEntity { get; private set; }
		public Autodesk.AutoCAD.Geometry.Point3dCollection Vertices { get; set; }
		public Autodesk.AutoCAD.Geometry.IntegerCollection Faces { get; set; }
    public Autodesk.AutoCAD.Geometry.Point3d MinPoint { get; set; }
    public Autodesk.AutoCAD.Geometry.Point3d MaxPoint { get; set; }
    public double Insulation { get; set; }
    public bool Out { get; set; }
  }        
}
