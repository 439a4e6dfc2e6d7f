// Stand-in for the World Map Strategy Kit map asset (WorldMapStrategyKit). Countries come from
// the geodata text (Name|Continent|Longitude,Latitude|Neighbour;...), each with one region whose
// neighbours are the listed countries' regions. Nothing is drawn: surface colours, flights and
// labels are recorded, and the host points at and clicks countries with PointAtCountry and
// ClickCountry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;

namespace WorldMapStrategyKit
{
    public delegate void OnCountryHighlightEvent(int countryIndex, int regionIndex, ref bool allowHighlight);
    public delegate void OnProvinceHighlightEvent(int provinceIndex, int regionIndex, ref bool allowHighlight);
    public delegate void OnCountryClickEvent(int countryIndex, int regionIndex, int buttonIndex);

    public enum HEIGHT_OFFSET_MODE { ABSOLUTE_ALTITUDE, ABSOLUTE_CLAMPED, RELATIVE_TO_GROUND }

    public class Region
    {
        public Country entity;
        public List<Region> neighbours = new List<Region>();
    }

    public class Country
    {
        public string name;
        public string continent;
        /// <summary>Map coordinates: longitude / 360 and latitude / 180.</summary>
        public Vector2 center;
        public List<Region> regions = new List<Region>();
        public int mainRegionIndex;
        public Rect regionsRect2D;
        /// <summary>Marks a country holding a war chest.</summary>
        public bool upgrade;
        public Vector2 labelOffset;
        public float labelRotation;
        public bool labelColorOverride;
        public MonoBehaviour labelTextMeshPro;
        public TextMeshPro labelTextMesh;
    }

    public class WMSK : MonoBehaviour
    {
        static WMSK cached;
        public static WMSK instance => cached != null ? cached : cached = Engine.AllObjects()
            .Select(go => go.GetComponent<WMSK>()).FirstOrDefault(m => m != null);

        public string geodataResourcesPath = "Geodata/";
        public Country[] countries = new Country[0];
        readonly Dictionary<string, int> indexByName = new Dictionary<string, int>();

        public Color fillColor, frontiersColor, outlineColor, provincesColor, cursorColor;
        public bool showCursor, showCountryNames = true, countryLabelsEnableAutomaticFade = true;
        public bool enableCountryHighlight = true, enableProvinceHighlight, allowUserDrag = true, allowUserZoom = true;
        public int countryHighlightedIndex = -1;
        public Country countryHighlighted;

        public event OnCountryHighlightEvent OnCountryHighlight;
        public event OnProvinceHighlightEvent OnProvinceHighlight;
        public event OnCountryClickEvent OnCountryClick;

        /// <summary>Each country's surface colour as last toggled on; a country toggled off is absent.</summary>
        public readonly Dictionary<string, Color> SurfaceColors = new Dictionary<string, Color>();
        public Vector2 viewCenter;
        float zoomLevel = 1f, flightEnd;

        public GameObject renderViewport => gameObject;
        public bool isFlying => Time.time < flightEnd;

        public void SetCountryGeoData(string data)
        {
            var lines = data.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).Select(l => l.Split('|')).ToList();
            var labels = transform.Find("Labels");
            if (labels == null) (labels = new GameObject("Labels").transform).SetParent(transform, false);
            foreach (var old in countries) DestroyImmediate(old.labelTextMesh);
            countries = lines.Select(f =>
            {
                var lonLat = f[2].Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                var country = new Country { name = f[0], continent = f[1], center = new Vector2(lonLat[0] / 360f, lonLat[1] / 180f) };
                // WMSK sizes a country's rectangle from its borders. Here each is a 0.02 square
                // around the centre, so GetCountryRegionZoomExtents gives 0.2 (0.02 × 10, inside
                // the clamp) for every country.
                country.regionsRect2D = new Rect(country.center.x - 0.01f, country.center.y - 0.01f, 0.02f, 0.02f);
                country.regions.Add(new Region { entity = country });
                country.labelTextMesh = labels.gameObject.AddComponent<TextMeshPro>();
                country.labelTextMesh.text = country.name;
                country.labelTextMeshPro = country.labelTextMesh;
                return country;
            }).ToArray();
            indexByName.Clear();
            for (int i = 0; i < countries.Length; i++) indexByName[countries[i].name] = i;
            for (int i = 0; i < countries.Length; i++)
            {
                foreach (var n in lines[i].Length > 3 ? lines[i][3].Split(';') : new string[0])
                {
                    if (indexByName.TryGetValue(n, out var j)) countries[i].regions[0].neighbours.Add(countries[j].regions[0]);
                }
            }
        }

        public int GetCountryIndex(string countryName) => countryName != null && indexByName.TryGetValue(countryName, out var i) ? i : -1;
        public Country GetCountry(string countryName) => GetCountryIndex(countryName) is int i && i >= 0 ? countries[i] : null;
        public Country GetCountry(int countryIndex) => countryIndex >= 0 && countryIndex < countries.Length ? countries[countryIndex] : null;

        /// <summary>A redraw starts from uncoloured surfaces.</summary>
        public void Redraw(bool forceReload) => SurfaceColors.Clear();

        public void ToggleCountrySurface(string countryName, bool visible, Color color)
        {
            if (visible) SurfaceColors[countryName] = color;
            else SurfaceColors.Remove(countryName);
        }

        public void CenterMap()
        {
            viewCenter = Vector2.zero;
            flightEnd = Time.time;
        }

        /// <summary>Nothing is rendered, so there is no viewport to rebuild.</summary>
        public void SetupViewport() { }

        public void FlyToLocation(Vector2 destination, float duration, float zoomLevel)
        {
            // WMSK moves the view gradually over the duration. Here viewCenter and the zoom jump
            // at once, and only isFlying stays true until the duration has passed.
            viewCenter = destination;
            this.zoomLevel = zoomLevel;
            flightEnd = Time.time + duration;
        }

        public float GetZoomLevel() => zoomLevel;
        public float GetCountryRegionZoomExtents(int countryIndex) => Mathf.Clamp(countries[countryIndex].regionsRect2D.width * 10f, 0.01f, 1f);

        /// <summary>Labels show the country names while showCountryNames is on.</summary>
        public void DrawMapLabels()
        {
            foreach (var c in countries) c.labelTextMesh.enabled = showCountryNames;
        }

        public void HideCountryRegionHighlights(bool destroyCachedSurfaces)
        {
            countryHighlightedIndex = -1;
            countryHighlighted = null;
        }

        /// <summary>Provinces are not modelled, so no province is ever highlighted.</summary>
        public void HideProvinceRegionHighlights(bool destroyCachedSurfaces) { }

        public GameObject GetOverlayLayer(bool createIfNotExists)
        {
            var layer = transform.Find("OverlayLayer");
            if (layer == null && createIfNotExists)
            {
                layer = new GameObject("OverlayLayer").transform;
                layer.SetParent(transform, false);
            }
            return layer?.gameObject;
        }

        public GameObject AddCircle(Vector2 position, float kmRadius, float ringWidthStart, float ringWidthEnd, Color color)
        {
            // WMSK draws a ring of the given radius, widths and colour. Here those arguments are
            // ignored and the circle gets an empty mesh.
            var circle = new GameObject("Circle");
            circle.AddComponent<MeshFilter>().sharedMesh = new Mesh();
            circle.transform.SetParent(GetOverlayLayer(true).transform, false);
            circle.transform.position = position;
            return circle;
        }

        /// <summary>Host side: the pointer moves onto the country, highlighting it when allowed.</summary>
        public void PointAtCountry(int countryIndex)
        {
            bool allow = enableCountryHighlight;
            if (allow) OnCountryHighlight?.Invoke(countryIndex, countries[countryIndex].mainRegionIndex, ref allow);
            countryHighlightedIndex = allow ? countryIndex : -1;
            countryHighlighted = allow ? countries[countryIndex] : null;
        }

        /// <summary>Host side: the pointer moves onto the country and the left button clicks it.</summary>
        public void ClickCountry(int countryIndex)
        {
            PointAtCountry(countryIndex);
            OnCountryClick?.Invoke(countryIndex, countries[countryIndex].mainRegionIndex, 0);
        }
    }

    public class GameObjectAnimator : MonoBehaviour
    {
        public bool preserveOriginalRotation;
        public bool enableBuoyancyEffect = true;
        public HEIGHT_OFFSET_MODE heightMode;
        public Vector2 currentMap2DLocation;
    }

    public static class GameObjectExtensions
    {
        /// <summary>Places the object at the map position and gives it a GameObjectAnimator.</summary>
        public static GameObjectAnimator WMSK_MoveTo(this GameObject o, Vector2 destination, bool fitToSurface = false, float elevation = 0f)
        {
            var anim = o.GetComponent<GameObjectAnimator>() ?? o.AddComponent<GameObjectAnimator>();
            anim.currentMap2DLocation = destination;
            o.transform.position = destination;
            return anim;
        }
    }
}
