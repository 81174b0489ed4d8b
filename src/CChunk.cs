/*
 * Chunk kinds, and a component tagging a scene chunk with its kind, parameter and ladder rows.
 */
using UnityEngine;

public enum EChunkType
{
	Normal,
	Challenge,
	Fly,
	Gold
}

public class CChunk : MonoBehaviour
{
	public float param;
	public EChunkType type;
	public CLadderNode[] ladderNode;

	void Start ()
	{
	}

	void Update ()
	{
	}
}
