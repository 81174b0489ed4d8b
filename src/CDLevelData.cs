using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;


/// <summary>
/// t三维坐标
/// </summary>
[System.Serializable]
public class CDVector3
{
	/// <summary>
	/// Plain float fields, so level data can be serialized without UnityEngine types.
	/// </summary>
	public float x;

	public float y;

	public float z;

	public CDVector3()
	{
	}

	public CDVector3(float _x,float _y,float _z)
	{
		this.x = _x;
		this.y = _y;
		this.z = _z;
	}

	public CDVector3(Vector3 vector)
	{
		this.x = vector.x;
		this.y = vector.y;
		this.z = vector.z;
	}

	public static Vector3 vector3(CDVector3 vector)
	{
		return new Vector3(vector.x,vector.y,vector.z);
	}
}

//四维坐标
[System.Serializable]
public class CDQuaternion
{
	public float x;
	
	public float y;
	
	public float z;

	public float w;

	public CDQuaternion()
	{
	}
	
	public CDQuaternion(float _x,float _y,float _z,float _w)
	{
		this.x = _x;
		this.y = _y;
		this.z = _z;
		this.w = _w;
	}

	public CDQuaternion(Quaternion quaternion)
	{
		this.x = quaternion.x;
		this.y = quaternion.y;
		this.z = quaternion.z;
		this.w = quaternion.w;
	}
	
	/// <summary>
	/// Components are copied as stored, with no normalization.
	/// </summary>
	public Quaternion quaternion
	{
		get{return new Quaternion(x,y,z,w);}
	}
}

/// <summary>
/// 关卡基础数据
/// </summary>
[System.Serializable]
public class CDLeveItem
{
	/// <summary>
	/// 物件类型
	/// </summary>
	public SceneItemType type;
	
	/// <summary>
	/// 三维坐标
	/// </summary>
	public CDVector3 position;
	
	/// <summary>
	/// 四围坐标
	/// </summary>
	public CDQuaternion rotation;
	
	/// <summary>
	/// 大小
	/// </summary>
	public CDVector3 scale;
}

/// <summary>
/// 关卡章节数据
/// </summary>
[System.Serializable]
public class CDLevelChunk
{
	/// <summary>
	/// 名字
	/// </summary>
	[System.Xml.Serialization.XmlAttribute]
	public string name;

	/// <summary>
	/// 类型
	/// </summary>
	[System.Xml.Serialization.XmlAttribute]
	public EChunkType type;

	/// <summary>
	/// 参数
	/// </summary>
	[System.Xml.Serialization.XmlAttribute]
	public float param;

	/// <summary>
	/// 物体列表
	/// </summary>
	public List<CDLeveItem> items;

	/// <summary>
	/// 猴梯的子objs
	/// </summary>
	public CLadderNode[] ladderNode;
}

/// <summary>
/// 关卡数据
/// </summary>
[System.Serializable]
public class CDLevelData
{
	/// <summary>
	/// 欢呼章节名列表
	/// </summary>
	public List<string> hoorayChunksName;

	/// <summary>
	/// 欢呼章节名
	/// </summary>
	[XmlIgnore]
	public List<CDLevelChunk> hoorayChunks;

	/// <summary>
	/// 节点列表
	/// </summary>
	public List<CDLevelNode> nodes;
}

/// <summary>
/// 关卡节点数据
/// </summary>
[System.Serializable]
public class CDLevelNode
{
	/// <summary>
	/// 索引
	/// </summary>
	[System.Xml.Serialization.XmlAttribute]
	public int nodeIndex;
	
	/// <summary>
	/// 当前产出次数
	/// </summary>
	[System.Xml.Serialization.XmlAttribute]
	public int extractCount;

	/// <summary>
	/// 上升速度增加量
	/// </summary>
	[System.Xml.Serialization.XmlAttribute]
	public float velocityAddition;

	/// <summary>
	/// 速度最大值
	/// </summary>
	public float velocityMax;

	/// <summary>
	/// 类型
	/// </summary>
	[System.Xml.Serialization.XmlAttribute]
	public ENodeType type;

	/// <summary>
	/// 欢呼概率
	/// </summary>
	[System.Xml.Serialization.XmlAttribute]
	public float hoorayProbability = 1;

	/// <summary>
	/// 欢呼章节类表
	/// </summary>
	[XmlIgnore]
	public List<CDLevelChunk> chunks;

	/// <summary>
	/// 欢呼章节类表
	/// </summary>
	public List<string> chunksName;
	
	/// <summary>
	/// 产出物体随机概率
	/// </summary>
	[XmlAttribute]
	[HideInInspector]
	public float extractObjectRatio = 0.5f;
	
	/// <summary>
	/// 产出金币概率
	/// </summary>
	[XmlAttribute]
	public float extractCoinRatio = 0.5f;


	/// <summary>
	/// Returns a random Challenge chunk other than self, compared by reference. If there is none,
	/// self is returned, so the result is never null when self is not null.
	/// </summary>
	public CDLevelChunk GetOtherChallengeChunk(CDLevelChunk self)
	{
		List<CDLevelChunk> chunks = new List<CDLevelChunk>();

		// chunks is XmlIgnore, so it must be filled from chunksName after loading, before any of
		// these lookups run.
		foreach(CDLevelChunk o in this.chunks)
		{
			if(o.type == EChunkType.Challenge&&o!=self)
			{
				chunks.Add(o);
			}
		}

		Debug.Log(self.name + "->" + chunks.Count + "->" + this.chunks.Count);

		if(chunks.Count==0)
		{
			return self;
		}
		else
		{
			// The integer Random.Range excludes max, so any index from 0 to Count-1 can be picked.
			return chunks[Random.Range(0,chunks.Count)];
		}
	}


	/// <summary>
	/// 获取指定类型的一个章节
	/// </summary>
	/// <returns>The random chunk.</returns>
	/// <param name="type">Type.</param>
	public CDLevelChunk GetRandomChunk(EChunkType type)
	{
		List<CDLevelChunk> chunks = new List<CDLevelChunk>();

		foreach(CDLevelChunk o in this.chunks)
		{
			if(o.type == type)
			{
				chunks.Add(o);
			}
		}

		// Returns null when no chunk has this type, so callers must check.
		if(chunks.Count==0)
		{
			return null;
		}
		else
		{
			return chunks[Random.Range(0,chunks.Count)];
		}
	}

	/// <summary>
	/// 获取非指定类型的一个章节
	/// </summary>
	/// <returns>The random chunk.</returns>
	/// <param name="type">Type.</param>
	public CDLevelChunk GetNoTypeRandomChunk(EChunkType type)
	{
		// Picks any chunk not of this type. Returns null when every chunk matches or the list is
		// empty.
		List<CDLevelChunk> chunks = new List<CDLevelChunk>();
		
		foreach(CDLevelChunk o in this.chunks)
		{
			if(o.type != type)
			{
				chunks.Add(o);
			}
		}
		
		if(chunks.Count==0)
		{
			return null;
		}
		else
		{
			return chunks[Random.Range(0,chunks.Count)];
		}
	}
}

public enum ENodeType
{
	NT_Normal,
	NT_Last
}
