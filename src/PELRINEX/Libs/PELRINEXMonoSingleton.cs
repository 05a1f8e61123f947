using UnityEngine;


namespace PELRINEX.Libs
{
    /// <summary>
    /// 유니티의 MonoBehaviour를 사용하는 싱글톤 패턴을 구현하는 베이스 클래스
    /// Lazy Instantiation(게으른 객체 생성 처리) 방식을 사용함
    /// T는 이 클래스를 상속받는 자기자신의 타입(사용하는 쪽에서 전달 필요)
    /// </summary>
    public abstract class PELRINEXMonoSingleton<T> : MonoBehaviour, ISingleton
        where T : PELRINEXMonoSingleton<T>
    {
        #region Private Speciality
        //이미 임시 팩토리 객체를 생성했는지를 판단하는 변수
        //삭제되었는지 여부가 아님!
        private static bool IsCreatedTempFactory = false;
        #endregion

        #region Constructor
        //인스턴스화 금지
        // Restrict instantiation from 'new'
        protected PELRINEXMonoSingleton() { }
        #endregion

        #region Base Life Cycle
        void Awake()
        {
            // A later duplicate leaves the existing instance in place and is not made persistent
            // here.
            if (m_Instance != null)
            {
                return;
            }

            m_Instance = this as T;
            // A new live instance clears the destroyed flag, so Instance can create on demand
            // again after a later loss.
            IsCreatedTempFactory = false;
            DontDestroyOnLoad(gameObject);
            OnSingletonAwake();

            Debug.Log(typeof(T).Name + " 타입의 싱글톤 인스턴스가 생성되었습니다.");
        }

        void Start()
        {
            OnSingletonStart();
        }

        void OnDestroy()
        {
            //현재 씬에서 사용되지 않는 다른 씬의 같은 타입 싱글톤 객체가 파괴되는 경우
            if (m_Instance != this)
            {
                //Finalizer 호출
                OnSingletonDestroy();

                Debug.Log(typeof(T).Name + " 타입의 싱글톤 인스턴스가 파괴되었습니다.(Release)");
                return;
            }

            //전역 팩토리 객체 삭제처리
            m_Instance = null;
            // After the live instance is destroyed, for example at application quit, Instance
            // returns null instead of making a new object during teardown.
            IsCreatedTempFactory = true;

            //Finalizer 호출
            OnSingletonDestroy();

            Debug.Log(typeof(T).Name + " 타입의 싱글톤 인스턴스가 파괴되었습니다.");
        }
        #endregion

        #region Public Method
        public static T Instance
        {
            get
            {
                //이미 유효한 팩토리 객체가 있으면 리턴
                if (m_Instance != null)
                {
                    return m_Instance;
                }

                //전역 팩토리 객체 이름 가져옴
                string objName = typeof(T).Name;

                //팩토리 객체가 이미 한번 파괴된 경우
                if (IsCreatedTempFactory == true)
                {
                    //Editor Log Message 출력
                    Debug.LogWarning(objName + " 타입의 싱글톤 인스턴스는 이미 파괴되었습니다.");
                    return null;
                }

                //전역 팩토리 객체 생성
                GameObject factoryObject = new GameObject(HeaderMonoSingleton + objName);
                // AddComponent runs Awake right away, and Awake sets m_Instance before the return
                // below.
                factoryObject.AddComponent<T>();

                return m_Instance;
            }
        }

        public static bool HasInstance
        {
            get
            {
                return m_Instance != null;
            }
        }
        #endregion

        #region Extra Method
        public void DestroySingleton()
        {
            // Clearing m_Instance first makes OnDestroy treat this as a non-current object, so the
            // destroyed flag stays false and Instance can create a fresh one.
            m_Instance = null;
            Destroy(this.gameObject);

        }
        #endregion

        #region Overridden Method
        //Awake 시점에서 SDK 초기화 용도로 사용
        protected virtual void OnSingletonAwake()
        {
        }

        //Subscene 다수일때 호출하는 최초 시점에서 바인딩 용도로 사용
        protected virtual void OnSingletonStart()
        {
        }

        //파괴 시점에서 개체의 바인딩을 해제하는 용도로 사용
        protected virtual void OnSingletonDestroy()
        {
        }
        #endregion

        #region UnSerialized
        private const string HeaderMonoSingleton = "(Singleton)";
        private static T m_Instance;
        #endregion
    }
}
