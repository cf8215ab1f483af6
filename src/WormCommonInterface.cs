/// <summary>
/// Contract for worm logic shared by client and server.
/// </summary>
interface WormCommonInterface{
    //communication from recv
	void SetWormTypeId(byte wormtypeId);
    void SetHeadPosition(float x, float y);
	void PushWayPoint(float x, float y, long time);
	void SetHeadD(float d);
	void NewItem(Item item);
	//流程
	//1.改变 headPosition
	//2.改变 needNodeMinus, needNodeGrow
	//3.做实际的增减
	void ReShape();
	//这两个都是计算newNodes各个接口直接调用
	ushort GetNewNodes(uint hp); 
	/// <summary>
	/// Must give the same width as the client would for the same hp.
	/// </summary>
	float GetNewWidth(uint hp); //used by physics-server
    uint Hp
    {
    	get;
    	set; 
    }

    //结果
    int Nodes
    {
    	get; 
    }
    float X
    {
    	get; 
    }
    float Y
    {
    	get; 
    }
}
