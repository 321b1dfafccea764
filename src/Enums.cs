/*
 * Declares shared enumerations that pick between modes and options; no member has an explicit
 * value, so each takes its zero-based position in declaration order, and reordering members
 * changes any stored or cast integer values.
 */
using UnityEngine;

public enum MegaRopeType
{
	Rope,
	Chain,
	Hose,
	Object,
}

/// <summary>
/// Same member names and numbering as MegaFollowMode, but the two are distinct types, so converting
/// between them needs an explicit cast.
/// </summary>
public enum MegaWalkMode
{
	Alpha,
	Distance,
}

public enum MegaFollowMode
{
	Alpha,
	Distance,
}

public enum MegaHoseSmooth
{
	SMOOTHALL,		// all points smoothed
	SMOOTHNONE,		// no smoothing
	SMOOTHSIDES,	// spline points at each end are smoothed using the next point
	SMOOTHSEGS,		// segments in the curve at each end are smoothed
}

public enum MegaHoseType
{
	Round,
	Rectangle,
	DSection,
}

public enum MegaLoftRuleType
{
	Start,
	End,
	Filler,
	Regular,
	Placed
}

public enum MegaLoftType
{
	Simple,
	Complex,
	Clone,
	CloneRules,
	CloneSimple,
	CloneSpline,
	CloneSplineRules,
	CloneSplineSimple,
	Scatter,
	ScatterSimple,
	ScatterSpline,
	MultiMaterial,
	MultiMaterialComplex
}

[System.Serializable]
public enum MegaLoftColMode
{
	Loft,
	Path,
}

public enum MegaLoftUVOrigin
{
	SplineStart,
	LoftStart
}

public enum MegaLoftEaseType
{
	Sine,
	Expo,
	Circ,
	Quad,
	Cubic,
	Quart,
	Quint,
	Back,
	Square,
	Lerp,
}

public enum MegaRopeSolverType
{
	Euler,
	Verlet
}

public enum MegaRepeatMode
{
	Loop,
	Clamp,
	PingPong,
	None,
}

public enum MegaShapeEase
{
	Linear,
	Sine
};


public enum IMGFormat
{
	Tga,
	Jpg,
}

public enum MegaFrameMethod
{
	Old,
	New
}

/// <summary>
/// Member casing is mixed, so names such as bounce and InSine must be matched exactly as written
/// when parsed from strings.
/// </summary>
public enum MegaEaseType
{
	bounce,
	InSine,
	InOutSine,
	InOutExpo,
	InOutCirc,
	InQuad,
	OutQuad,
	InOutQuad,
	InOutCubic,
	InOutQuart,
	InQuint,
	OutQuint,
	InOutQuint,
	InBack,
	OutBack,
	InOutBack,
	spring,
	Clerp,
	Lerp,
	Nice,
};

public enum MegaHandleType
{
	Position,
	Free,
}


public enum MeshShapeType
{
	Fill,
	Tube,
	Box,
	Ribbon,
}

public enum MegaAxis
{
	X,
	Y,
	Z
}

public enum MegaPlanarMode
{
	Normal,
	Local,
	World,
}

public enum TransitionType
{
	Move,
	Fade
}
