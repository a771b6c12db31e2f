/*
 * Collects doubles from producer threads in one lock-guarded queue and gives a consumer everything
 * gathered since its last call.
 */
using System.Collections.Generic;

namespace Main
{
    // 通用、健壮的生产者-消费者数据交换辅助类
    public class DataBuffer
    {
        private readonly Queue<double> _dataQueue = new Queue<double>();
        private readonly object _lock = new object();

        // 生产者调用：添加新数据
        public void AddData(double value)
        {
            lock (_lock)
            {
                _dataQueue.Enqueue(value);
            }
        }

        // 消费者调用：获取所有新数据，并清空缓冲区
        // 这是关键所在：确保每个数据点只被消费一次
        public double[] GetDataAndClear()
        {
            lock (_lock)
            {
                // Copying and clearing under one lock puts each value in exactly one batch, and an
                // empty queue yields an empty array.
                var data = _dataQueue.ToArray();
                _dataQueue.Clear();
                return data;
            }
        }
    }

}
