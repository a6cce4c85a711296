namespace VelleMex.Entity.AI
{
    /// <summary>
    /// Задача ИИ
    /// </summary>
    public abstract class EntityAIBase
    {
        protected EntityLiving entity;
        /// <summary>
        /// Задачи с пересекающимися битами не выполняются вместе, 0 - выполняется рядом со всеми
        /// </summary>
        private int mutexBits;

        public void SetMutexBits(int bits) => mutexBits = bits;

        public int GetMutexBits() => mutexBits;

        public abstract bool ShouldExecute();

        public virtual bool ContinueExecuting() => ShouldExecute();

        public virtual void StartExecuting() { }

        public virtual void ResetTask() { }

        public virtual void UpdateTask() { }
    }
}
