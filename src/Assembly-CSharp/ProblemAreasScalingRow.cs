/*
 * Stores the problem-area tuning for one neighborhood as a compact JSON record with one-letter
 * keys. The tech list and the two penalties are packed into comma-separated strings. The chance
 * moves between a whole percentage in memory and a fraction in JSON, so writer and reader must
 * share the same packing for a row to round-trip. WriteJSON returns the full record only under
 * local cloud storage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using WyrmTale;

public class ProblemAreasScalingRow
{
	int neighborhoodID = -1;
	List<string> techCanBeProblem = new List<string> ();
	int maxProblemAreas = 0;
	int chance = 0;
	int maxImprovements = 0;
	float constructionPenalty = 1f;
	float stagingPenalty = 1f;
	int maxPitfallProblemAreas = 0;

	public static implicit operator JSON (ProblemAreasScalingRow problemAreasScalingRow)
	{
		JSON result = new JSON ();
		result ["N"] = problemAreasScalingRow.NeighborhoodID;
		string techCanBeProblem = string.Empty;
		// Each tech entry is followed by a comma: a and b become "a,b," and the trailing comma is
		// cut below; an empty list stays an empty string.
		foreach(string str in problemAreasScalingRow.TechCanBeProblem)
		{
			techCanBeProblem += str + ",";
		}
		if (techCanBeProblem.Length > 0)
		{
			techCanBeProblem = techCanBeProblem.Remove (techCanBeProblem.Length - 1, 1);
		}
		result ["T"] = techCanBeProblem;
		result ["M"] = problemAreasScalingRow.MaxProblemAreas;
		// Chance is held as a whole percentage but written as a fraction, so 25 is stored as 0.25.
		result ["C"] = problemAreasScalingRow.Chance / 100f;
		result ["I"] = problemAreasScalingRow.MaxImprovements;
		// Both penalties share key P as "construction,staging", for example "1.5,2". Invariant
		// culture keeps the decimal point a period, so it cannot clash with the comma separator.
		result ["P"] = problemAreasScalingRow.ConstructionPenalty.ToString (CultureInfo.InvariantCulture) + "," + problemAreasScalingRow.StagingPenalty.ToString (CultureInfo.InvariantCulture);
		result ["A"] = problemAreasScalingRow.MaxPitfallProblemAreas;
		return result;
	}

	public static explicit operator ProblemAreasScalingRow(JSON value)
	{
		ProblemAreasScalingRow result = new ProblemAreasScalingRow ();
		result.NeighborhoodID = value.ToInt ("N");
		string techCanBeProblem = value.ToString ("T");
		// Splitting an empty T string gives a list that holds one empty string, not an empty list.
		result.TechCanBeProblem = new List<string> (techCanBeProblem.Split(','));
		result.MaxProblemAreas = value.ToInt ("M");
		result.MaxImprovements = value.ToInt ("I");
		// Multiplies the fraction back to a percentage, and the int cast truncates toward zero:
		// 0.25 becomes 25.
		result.Chance = (int)((value.ToFloat ("C")) * 100f);
		string penalties = value.ToString ("P");
		// P must hold at least two comma-separated numbers. With fewer, map[1] throws; with a
		// non-number, float.Parse throws.
		string [] map = penalties.Split (new char[] {','});
		result.ConstructionPenalty = float.Parse(map[0], CultureInfo.InvariantCulture);
		result.StagingPenalty = float.Parse(map[1], CultureInfo.InvariantCulture);
		result.MaxPitfallProblemAreas = value.ToInt ("A");
		return result;
	}

	public string WriteJSON(string name)
	{
		JSON result = new JSON ();
		if (CloudStorageDataManager.usingCouldStorageType == CloudStorageType.Local) 
		{
			result = (JSON)this;
		}
		// Under any storage type other than Local, this returns the serialization of an empty JSON
		// object.
		return result.serialized;
	}


	#region Getters and Setters
	public int NeighborhoodID
	{
		get {return neighborhoodID;}
		set {neighborhoodID = value;}
	}
	public List<string> TechCanBeProblem
	{
		get {return techCanBeProblem;}
		set {techCanBeProblem = value;}
	}
	public int MaxProblemAreas
	{
		get {return maxProblemAreas;}
		set {maxProblemAreas = value;}
	}
	public int MaxImprovements
	{
		get {return maxImprovements;}
		set {maxImprovements = value;}
	}
	public int MaxPitfallProblemAreas
	{
		get {return maxPitfallProblemAreas;}
		set {maxPitfallProblemAreas = value;}
	}
	public int Chance
	{
		get {return chance;}
		set {chance = value;}
	}
	public float ConstructionPenalty
	{
		get {return constructionPenalty;}
		set {constructionPenalty = value;}
	}
	public float StagingPenalty
	{
		get {return stagingPenalty;}
		set {stagingPenalty = value;}
	}
	#endregion
}
